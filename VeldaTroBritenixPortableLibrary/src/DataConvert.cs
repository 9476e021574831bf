using System;
using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// The data form of a multi-coded answer: the response numbers as text, separated by spaces,
    /// such as "1 3 12".
    /// </summary>
    public static class DataConvert
    {
        private static readonly char[] MultiSeparators = { ' ', ',', ';' };

        /// <summary>
        /// The response numbers of a multi-coded cell, in the order held. Empty text gives an
        /// empty array; a part that is not a number is skipped.
        /// </summary>
        public static int[] GetMultiIntFromDataQuick(string strData)
        {
            if (string.IsNullOrWhiteSpace(strData))
                return new int[0];
            var list = new List<int>();
            foreach (string part in strData.Split(MultiSeparators, StringSplitOptions.RemoveEmptyEntries))
                if (int.TryParse(part, out int n))
                    list.Add(n);
            return list.ToArray();
        }

        /// <summary>
        /// The response numbers of a multi-coded cell as a collection.
        /// </summary>
        public static ResponseNumberValidCollection GetMultiFromData(string strData)
        {
            var rnvc = new ResponseNumberValidCollection();
            foreach (int n in GetMultiIntFromDataQuick(strData))
                rnvc.Add(new ResponseNumberValid { Number = n });
            return rnvc;
        }

        /// <summary>
        /// The data form of response numbers: "1 3 12".
        /// </summary>
        public static string PutMultiToData(int[] Responses)
        {
            return string.Join(" ", Responses);
        }
    }
}
