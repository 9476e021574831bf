/*
 * Base for question and variable responses: a number, text, a column identifier with its plus
 * text, a score and a set of ResponseFlags bits. Each bool flag property reads or sets one bit,
 * except that SingleOnly and IgnoreFilter also read true when RejectEmbedded or RejectSupplemental
 * is set. Cloning picks the subclass by the typeOfEntry field rather than the runtime type,
 * running CopyResponseTo and then the subclass copy. RemoveIdentifierFromText and
 * AddIdentifierToText move a column identifier between the last line of Text and the ColIdentifier
 * and StrColPlus fields.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml;
using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library
{
  [DataContract()]
  [XmlSerializerFormat()]
  public abstract class Response
  {
    [XmlAttribute(AttributeName = "RNum")]
    public int ResponseNumber;

    [XmlElement()]
    public string Text;

    [XmlElement()]
    public char ColIdentifier;

    [XmlElement()]
    public string StrColPlus;

    [XmlAttribute(AttributeName = "RF")]
    public ResponseFlags FlagsResponse;

    /// <summary>
    /// Set by each subclass constructor, and read by Clone and InputKeyDisplay to choose their
    /// casts.
    /// </summary>
    protected EntryTypes typeOfEntry;

    /// <summary>
    /// NaN means no score; both constructors start with it.
    /// </summary>
    private double score;

    // ---------

    [XmlAttribute(AttributeName = "RScore")]
    public string ScoreAsText
    {
      get
      {
        // An unset score returns null, which leaves the RScore attribute out.
        if (double.IsNaN(this.score))
          return null;
        // Invariant culture keeps the decimal point the same whatever the machine's locale.
        return this.score.ToString(EntryConstants.StrDoubleFormat, NumberFormatInfo.InvariantInfo);
      }
      set
      {
        // Null, empty, or "U" in any case clears the score to NaN.
        if (value == null || value == "" || (string.Compare(value, "U", StringComparison.CurrentCultureIgnoreCase) == 0))
          this.score = double.NaN;
        else
        {
          try
          {
            this.score = Convert.ToDouble(value, NumberFormatInfo.InvariantInfo);
          }
          catch
          {
            // Bad text clears the score before the exception is thrown, so the old value is not
            // kept.
            this.score = double.NaN;
            throw new ArgumentException(AllTexts.ERR_Program_Arg + " - ScoreAsText");
          }
        }
      }
    }

    [XmlIgnore]
    public EntryTypes EntryType
    {
      get { return typeOfEntry; }
      set
      {
        // Only Question and Variable are accepted. Subclasses and CopyResponseTo assign the
        // protected field directly and so skip this check.
        switch (value)
        {
          case EntryTypes.Question:
          case EntryTypes.Variable:
            typeOfEntry = value;
            break;
          default:
            throw new ArgumentException(AllTexts.ERR_Program_Arg + " - EntryType");
        }
      }
    }

    // Constructor
    public Response()
    {
      score = double.NaN;
      // A space in ColIdentifier means no identifier, which is what AddIdentifierToText tests.
      ColIdentifier = ' ';
      StrColPlus = null;
    }

    public Response(string TextNew)
    {
      // The text is trimmed, and blank text becomes null.
      if (!string.IsNullOrWhiteSpace(TextNew))
        this.Text = TextNew.Trim();
      else
        this.Text = null;
      this.score = double.NaN;
    }

    // Clone -------------

    public Response Clone()
    {
      // The cast needs typeOfEntry to match the runtime type, otherwise it throws
      // InvalidCastException; any other entry type returns null.
      if (typeOfEntry == EntryTypes.Question)
      {
        QuestionResponse rClone = new QuestionResponse();
        CopyResponseTo(rClone);
        ((QuestionResponse)this).CopyQuestionResponseTo(rClone);
        return rClone;
      }
      else if (typeOfEntry == EntryTypes.Variable)
      {
        VariableResponse rClone = new VariableResponse();
        CopyResponseTo(rClone);
        ((VariableResponse)this).CopyVariableResponseTo(rClone);
        return rClone;
      }
      else
        return null;
    }

    public QuestionResponse CloneAsQuestionResponse()
    {
      QuestionResponse rClone = new QuestionResponse();
      CopyResponseTo(rClone);
      // The type is reset because CopyResponseTo copied the source's type. Question fields come
      // across only from a question source, so a variable source gives a question with the default
      // offset, code and key.
      rClone.EntryType = EntryTypes.Question;
      if (this.EntryType == EntryTypes.Question)
        ((QuestionResponse)this).CopyQuestionResponseTo(rClone);
      return rClone;
    }

    public VariableResponse CloneAsVariableResponse()
    {
      VariableResponse rClone = new VariableResponse();
      CopyResponseTo(rClone);
      rClone.EntryType = EntryTypes.Variable;
      // As in CloneAsQuestionResponse, the definition is copied only from a variable source;
      // otherwise the new response keeps its constructor default.
      if (this.EntryType == EntryTypes.Variable)
        ((VariableResponse)this).CopyVariableResponseTo(rClone);
      return rClone;
    }

    public void CopyResponseTo(Response responseTo)
    {
      // Copies the entry type too, so a caller converting between subclasses must set EntryType
      // afterwards; the string fields are shared, which has no side effects as strings are
      // immutable.
      responseTo.typeOfEntry = this.typeOfEntry;
      responseTo.ResponseNumber = this.ResponseNumber;
      responseTo.Text = this.Text;
      responseTo.score = this.score;
      responseTo.FlagsResponse = this.FlagsResponse;
      responseTo.ColIdentifier = this.ColIdentifier;
      responseTo.StrColPlus = this.StrColPlus;
    }

    public string InputKeyDisplay
    {
      get
      {
        string strRes = null;
        if (EntryType == EntryTypes.Question)
          strRes = ((QuestionResponse)this).InputKey;
        else if (EntryType == EntryTypes.Variable)
          strRes = this.ResponseNumber.ToString();
        // Never returns null: a question without a key, or any other type, gives "".
        return ((strRes == null) ? "" : strRes);
      }
    }

    [XmlIgnore]
    public double Score { get { return score; } set { score = value; } }

    /// <summary>
    /// Print-only responses and rejected supplementals take no data location;
    /// ResponseCollection.CountNotRefused counts on this.
    /// </summary>
    [XmlIgnore]
    public bool NeedsDataLocation { get { return !PrintOnly && !RejectSupplemental; } }

    [XmlIgnore]
    public bool RefuseInput
    {
      get
      {
        return ((this.FlagsResponse & ResponseFlags.RefuseInput) != 0);
      }
      // Each flag setter ORs its bit in or masks it out and leaves all other bits unchanged; the
      // flag properties below work the same way.
      set
      {
        if (value)
          this.FlagsResponse |= ResponseFlags.RefuseInput;
        else
          this.FlagsResponse &= ~ResponseFlags.RefuseInput;
      }
    }

    [XmlIgnore]
    public bool SuspendInput
    {
      get
      {
        return ((this.FlagsResponse & ResponseFlags.SuspendInput) != 0);
      }
      set
      {
        if (value)
          this.FlagsResponse |= ResponseFlags.SuspendInput;
        else
          this.FlagsResponse &= ~ResponseFlags.SuspendInput;
      }
    }

    [XmlIgnore]
    public bool RejectEmbedded
    {
      get
      {
        return ((this.FlagsResponse & ResponseFlags.RejectEmbedded) != 0);
      }
      set
      {
        if (value)
          this.FlagsResponse |= ResponseFlags.RejectEmbedded;
        else
          this.FlagsResponse &= ~ResponseFlags.RejectEmbedded;
      }
    }

    [XmlIgnore]
    public bool RejectSupplemental
    {
      get
      {
        return ((this.FlagsResponse & ResponseFlags.RejectSupplemental) != 0);
      }
      set
      {
        if (value)
          this.FlagsResponse |= ResponseFlags.RejectSupplemental;
        else
          this.FlagsResponse &= ~ResponseFlags.RejectSupplemental;
      }
    }

    [XmlIgnore]
    public bool SingleOnly
    {
      get
      {
        // Also reads true when RejectEmbedded or RejectSupplemental is set, so setting SingleOnly
        // to false can still leave it reading true.
        return (((this.FlagsResponse & ResponseFlags.SingleOnly) != 0)
        || ((this.FlagsResponse & ResponseFlags.RejectEmbedded) != 0)
        || ((this.FlagsResponse & ResponseFlags.RejectSupplemental) != 0)
        );
      }
      set
      {
        if (value)
          this.FlagsResponse |= ResponseFlags.SingleOnly;
        else
          this.FlagsResponse &= ~ResponseFlags.SingleOnly;
      }
    }

    [XmlIgnore]
    public bool Suppress
    {
      get
      {
        return ((this.FlagsResponse & ResponseFlags.Suppress) != 0);
      }
      set
      {
        if (value)
          this.FlagsResponse |= ResponseFlags.Suppress;
        else
          this.FlagsResponse &= ~ResponseFlags.Suppress;
      }
    }

    [XmlIgnore]
    public bool ZeroSuppress
    {
      get
      {
        return ((this.FlagsResponse & ResponseFlags.ZeroSuppress) != 0);
      }
      set
      {
        if (value)
          this.FlagsResponse |= ResponseFlags.ZeroSuppress;
        else
          this.FlagsResponse &= ~ResponseFlags.ZeroSuppress;
      }
    }

    [XmlIgnore]
    public bool IgnoreFilter
    {
      get
      {
        // Same rule as SingleOnly: either rejection flag makes this read true whatever the
        // IgnoreFilter bit holds.
        return (((this.FlagsResponse & ResponseFlags.IgnoreFilter) != 0)
        || ((this.FlagsResponse & ResponseFlags.RejectEmbedded) != 0)
        || ((this.FlagsResponse & ResponseFlags.RejectSupplemental) != 0)
        );
      }
      set
      {
        if (value)
          this.FlagsResponse |= ResponseFlags.IgnoreFilter;
        else
          this.FlagsResponse &= ~ResponseFlags.IgnoreFilter;
      }
    }

    [XmlIgnore]
    public bool FixedPosition
    {
      get
      {
        return ((this.FlagsResponse & ResponseFlags.FixedPosition) != 0);
      }
      set
      {
        if (value)
          this.FlagsResponse |= ResponseFlags.FixedPosition;
        else
          this.FlagsResponse &= ~ResponseFlags.FixedPosition;
      }
    }

    [XmlIgnore]
    public bool RankBegin
    {
      get
      {
        return ((this.FlagsResponse & ResponseFlags.RankBegin) != 0);
      }
      set
      {
        if (value)
          this.FlagsResponse |= ResponseFlags.RankBegin;
        else
          this.FlagsResponse &= ~ResponseFlags.RankBegin;
      }
    }

    [XmlIgnore]
    public bool RankEnd
    {
      get
      {
        return ((this.FlagsResponse & ResponseFlags.RankEnd) != 0);
      }
      set
      {
        if (value)
          this.FlagsResponse |= ResponseFlags.RankEnd;
        else
          this.FlagsResponse &= ~ResponseFlags.RankEnd;
      }
    }

    [XmlIgnore]
    public bool PageThrow
    {
      get
      {
        return ((this.FlagsResponse & ResponseFlags.PageThrow) != 0);
      }
      set
      {
        if (value)
          this.FlagsResponse |= ResponseFlags.PageThrow;
        else
          this.FlagsResponse &= ~ResponseFlags.PageThrow;
      }
    }

    [XmlIgnore]
    public bool BaseForFollowing
    {
      get
      {
        return ((this.FlagsResponse & ResponseFlags.BaseForFollowing) != 0);
      }
      set
      {
        if (value)
          this.FlagsResponse |= ResponseFlags.BaseForFollowing;
        else
          this.FlagsResponse &= ~ResponseFlags.BaseForFollowing;
      }
    }

    [XmlIgnore]
    public bool NoFigures
    {
      get
      {
        return ((this.FlagsResponse & ResponseFlags.NoFigures) != 0);
      }
      set
      {
        if (value)
          this.FlagsResponse |= ResponseFlags.NoFigures;
        else
          this.FlagsResponse &= ~ResponseFlags.NoFigures;
      }
    }

    [XmlIgnore]
    public bool Sum
    {
      get
      {
        return ((this.FlagsResponse & ResponseFlags.Sum) != 0);
      }
      set
      {
        if (value)
          this.FlagsResponse |= ResponseFlags.Sum;
        else
          this.FlagsResponse &= ~ResponseFlags.Sum;
      }
    }

    [XmlIgnore]
    public bool Ignore
    {
      get
      {
        return ((this.FlagsResponse & ResponseFlags.Ignore) != 0);
      }
      set
      {
        if (value)
          this.FlagsResponse |= ResponseFlags.Ignore;
        else
          this.FlagsResponse &= ~ResponseFlags.Ignore;
      }
    }

    [XmlIgnore]
    public bool PrintOnly
    {
      get
      {
        return ((this.FlagsResponse & ResponseFlags.PrintOnly) != 0);
      }
      set
      {
        if (value)
          this.FlagsResponse |= ResponseFlags.PrintOnly;
        else
          this.FlagsResponse &= ~ResponseFlags.PrintOnly;
      }
    }

    [XmlIgnore]
    public bool LayoutBlank
    {
      get
      {
        return ((this.FlagsResponse & ResponseFlags.LayoutBlank) != 0);
      }
      set
      {
        if (value) this.FlagsResponse |= ResponseFlags.LayoutBlank;
        else this.FlagsResponse &= ~ResponseFlags.LayoutBlank;
      }
    }

    [XmlIgnore]
    public bool LayoutDash
    {
      get
      {
        return ((this.FlagsResponse & ResponseFlags.LayoutDash) != 0);
      }
      set
      {
        if (value) this.FlagsResponse |= ResponseFlags.LayoutDash;
        else this.FlagsResponse &= ~ResponseFlags.LayoutDash;
      }
    }

    [XmlIgnore]
    public bool LayoutUnderline
    {
      get
      {
        return ((this.FlagsResponse & ResponseFlags.LayoutUnderline) != 0);
      }
      set
      {
        if (value) this.FlagsResponse |= ResponseFlags.LayoutUnderline;
        else this.FlagsResponse &= ~ResponseFlags.LayoutUnderline;
      }
    }

    public string TextNotNull
    {
      get
      {
        if (this.Text != null)
          return this.Text;
        else
          return "";
      }
    }

    /// <summary>
    /// Drops any heading part: the text after the last '^' is kept, then the text after the last
    /// backslash, e.g. "Head^Sub\Yes" gives "Sub\Yes" and then "Yes".
    /// </summary>
    public string TextWithoutHeaders()
    {
      string strOut = this.Text;
      if (strOut.Contains("^"))
        strOut = strOut.Substring(strOut.LastIndexOf('^') + 1);
      if (strOut.Contains("\\"))
        strOut = strOut.Substring(strOut.LastIndexOf('\\') + 1);
      return strOut;
    }

    // Check and internalise (move) the column identifier
    public void TidyIdentifier()
    {
      // Removing first and then adding back puts the identifier on its own last line in one fixed
      // form, e.g. "Yes (a)" becomes "Yes" with "(a)" on a new line, when the regex matches "(a)"
      // as an identifier.
      Text = RemoveIdentifierFromText();
      Text = AddIdentifierToText();
    }

    public string RemoveIdentifierFromText()
    {
      // Both fields are reset first, so text without an identifier leaves them blank.
      ColIdentifier = ' ';
      StrColPlus = null;

      if (!string.IsNullOrWhiteSpace(Text))
      {
        string strRest = Text.TrimEnd();
        // Only the last line, after the final NewLine, is searched; earlier lines pass through
        // untouched.
        int iCR = Text.LastIndexOf(Environment.NewLine);
        if (iCR >= 0)
          strRest = Text.Substring(iCR + Environment.NewLine.Length).TrimEnd();

        // A quick test before the regex runs: the last line needs both parentheses.
        if (strRest.Contains("(") && strRest.Contains(")"))
        {
          // Really?
          MatchCollection mcIdentifiers = RegexStore.regexGetColumnIdentifiers.Matches(strRest);

          // Unless at least one match fills the identifier group, Text is returned unchanged,
          // though both fields have already been cleared.
          bool bFound = false;
          foreach (Match m2 in mcIdentifiers)
          {
            if (m2.Result("${identifier}") != "")
            {
              bFound = true;
              break;
            }
          }

          if (bFound)
          {
            foreach (Match m2 in mcIdentifiers)
            {
              if (m2.Result("${identifier}") != "")
              {
                string strIdentifier = m2.Value;
                // The character after the opening bracket becomes the identifier, e.g. "(a)" gives
                // 'a'; if several matches fill the group, the last one wins.
                this.ColIdentifier = m2.Value[1];
                strRest = strRest.Replace(strIdentifier, "");
              }
              else if (m2.Result("${plus}") != "")
              {
                string strIdentifier = m2.Value;
                // The first and last characters are cut off, e.g. "+5+" gives "5", the form that
                // AddIdentifierToText writes.
                StrColPlus = strIdentifier.Substring(1, strIdentifier.Length - 2);
                strRest = strRest.Replace(strIdentifier, "");
              }
            }

            // Tidy new local text
            strRest = strRest.Trim();

            // If the last line held only identifiers, it is dropped: a single-line text becomes ""
            // and a multi-line text keeps its earlier lines.
            if (string.IsNullOrWhiteSpace(strRest))
            {
              // New string is blank
              if (iCR < 0)
                return "";

              // Cut off existing local text
              return (Text.Substring(0, iCR));
            }
            else
            {
              if (iCR < 0)
                return strRest;

              // Earlier lines are kept as they were and joined to the cleaned last line.
              return Text.Substring(0, iCR) + Environment.NewLine + strRest;
            }
          }
        }

      }
      return Text;
    }

    // Add identifiers if they are filled

    public string AddIdentifierToText()
    {
      // Nothing is added without an identifier, even if StrColPlus is set.
      if (ColIdentifier == ' ')
        return Text;

      if (string.IsNullOrWhiteSpace(Text))
      {
        if (string.IsNullOrWhiteSpace(StrColPlus))
          return "(" + this.ColIdentifier.ToString() + ")";
        else
          return "(" + this.ColIdentifier.ToString() + ") +" + this.StrColPlus + "+";
      }
      else
      {
        // Example: Text "Yes", identifier 'a' and plus "5" give "Yes", a new line, then "(a) +5+".
        if (string.IsNullOrWhiteSpace(StrColPlus))
          return this.Text + Environment.NewLine + "(" + this.ColIdentifier.ToString() + ")";
        else
          return this.Text + Environment.NewLine + "(" + this.ColIdentifier.ToString() + ") +" + this.StrColPlus + "+";
      }
    }

    public override string ToString()
    {
      // May return null when Text is unset.
      return this.Text;
    }


  } // End Of Response

}
