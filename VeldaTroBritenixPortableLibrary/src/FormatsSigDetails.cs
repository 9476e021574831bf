using System.ComponentModel;
using System.Globalization;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// The significance settings as shown in text boxes (levels, total markers, minimum bases) and their values
    /// </summary>
    public class FormatsSigDetails : INotifyPropertyChanged
    {
        private string strSigLevelA, strSigLevelB, strSigLevelC, strSigTotalMarkerA, strSigTotalMarkerB, strSigMinPropBase, strSigMinMeanBase;

        /// <summary>
        /// Raised when a text changes
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void Set(ref string field, string value, string name)
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        private static double AsDouble(string value)
        {
            double.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out double d);
            return d;
        }

        private static char AsChar(string value)
        {
            return string.IsNullOrEmpty(value) ? ' ' : value[0];
        }

        /// <summary>
        /// First significance level as typed
        /// </summary>
        public string StrSigLevelA { get { return strSigLevelA; } set { Set(ref strSigLevelA, value, nameof(StrSigLevelA)); } }
        /// <summary>
        /// Second significance level as typed
        /// </summary>
        public string StrSigLevelB { get { return strSigLevelB; } set { Set(ref strSigLevelB, value, nameof(StrSigLevelB)); } }
        /// <summary>
        /// Third significance level as typed
        /// </summary>
        public string StrSigLevelC { get { return strSigLevelC; } set { Set(ref strSigLevelC, value, nameof(StrSigLevelC)); } }
        /// <summary>
        /// First total marker as typed
        /// </summary>
        public string StrSigTotalMarkerA { get { return strSigTotalMarkerA; } set { Set(ref strSigTotalMarkerA, value, nameof(StrSigTotalMarkerA)); } }
        /// <summary>
        /// Second total marker as typed
        /// </summary>
        public string StrSigTotalMarkerB { get { return strSigTotalMarkerB; } set { Set(ref strSigTotalMarkerB, value, nameof(StrSigTotalMarkerB)); } }
        /// <summary>
        /// Minimum base for proportions as typed
        /// </summary>
        public string StrSigMinPropBase { get { return strSigMinPropBase; } set { Set(ref strSigMinPropBase, value, nameof(StrSigMinPropBase)); } }
        /// <summary>
        /// Minimum base for means as typed
        /// </summary>
        public string StrSigMinMeanBase { get { return strSigMinMeanBase; } set { Set(ref strSigMinMeanBase, value, nameof(StrSigMinMeanBase)); } }

        /// <summary>
        /// First level, 0 when empty or not a number
        /// </summary>
        public double SigLevelA { get { return AsDouble(StrSigLevelA); } }
        /// <summary>
        /// Second level, 0 when empty or not a number
        /// </summary>
        public double SigLevelB { get { return AsDouble(StrSigLevelB); } }
        /// <summary>
        /// Third level, 0 when empty or not a number
        /// </summary>
        public double SigLevelC { get { return AsDouble(StrSigLevelC); } }
        /// <summary>
        /// First total marker, a space when empty
        /// </summary>
        public char SigTotalMarkerA { get { return AsChar(StrSigTotalMarkerA); } }
        /// <summary>
        /// Second total marker, a space when empty
        /// </summary>
        public char SigTotalMarkerB { get { return AsChar(StrSigTotalMarkerB); } }
        /// <summary>
        /// Minimum base for proportions
        /// </summary>
        public double SigMinPropBase { get { return AsDouble(StrSigMinPropBase); } }
        /// <summary>
        /// Minimum base for means
        /// </summary>
        public double SigMinMeanBase { get { return AsDouble(StrSigMinMeanBase); } }
    }
}
