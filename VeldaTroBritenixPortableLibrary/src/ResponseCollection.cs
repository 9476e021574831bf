/*
 * A list of responses with a deep Clone, a conversion that rebuilds each item as a
 * QuestionResponse, counts filtered by flags, and lookup by ResponseNumber with a fast path for
 * lists whose numbers match their positions.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library
{
  [DataContract()]
  [XmlSerializerFormat()]
  public class ResponseCollection : List<Response>
  {
    // Functions -------------

    public ResponseCollection Clone()
    {
      ResponseCollection rc = new ResponseCollection();

      foreach (Response r1 in this)
        rc.Add(r1.Clone());

      return rc;
    }

    // Only clones into QuestionResponse

    public ResponseCollection CloneVToQ()
    {
      ResponseCollection rc = new ResponseCollection();

      foreach (Response r1 in this)
      {
        // Only score, number, flags and text are carried over. The score passes through
        // ScoreAsText, so NaN goes to null and back to NaN, while identifiers and type-specific
        // fields start at their defaults.
        QuestionResponse rClone = new QuestionResponse()
        { ScoreAsText = r1.ScoreAsText, ResponseNumber = r1.ResponseNumber, FlagsResponse = r1.FlagsResponse, Text = r1.Text };

        rc.Add(rClone);
      }

      return rc;
    }

    public override string ToString()
    {
      return this.Count.ToString();
    }

    public int CountNotRefused
    {
      get
      {
        int c = 0;
        foreach (Response r1 in this)
        {
          // Counts responses that take a data location and do not refuse input.
          if (r1.NeedsDataLocation && r1.RefuseInput == false)
            c++;
        }
        return c;
      }
    }

    public int RealResponsesCount
    {
      get
      {
        int c = 0;
        foreach (Response r1 in this)
        {
          // Counts every response without the RejectSupplemental flag.
          if (r1.RejectSupplemental == false)
            c++;
        }
        return c;
      }
    }

    public int HighestResponseNumber
    {
      get
      {
        // Starting at 0 means an empty list, or one with only non-positive numbers, gives 0.
        int iMax = 0;
        foreach (Response r1 in this)
        {
          if (r1.ResponseNumber > iMax)
            iMax = r1.ResponseNumber;
        }
        return iMax;
      }
    }

    public Response GetResponseNumber(int NumberToFind)
    {
      int i = FindIndexOfNumber(NumberToFind);
      if (i < 0)
        return null;
      else
        return this[i];
    }

    // Responses are in Numeric order but andl the supplementals at the end!!!!
    public int FindIndexOfNumber(int NumberToFind)
    {
      // Test if previous is correct
      int i = NumberToFind - 1;
      // Fast path: response number 3 is first looked for at index 2. If that misses, a linear scan
      // from the start returns the first match, and -1 means no match.
      if (i >= 0 && i < this.Count)
      {
        if (this[i].ResponseNumber == NumberToFind)
          return i;
      }

      for (int j = 0; j < this.Count; j++)
      {
        if (this[j].ResponseNumber == NumberToFind)
          return j;
      }
      return -1;
    }

  }
}
