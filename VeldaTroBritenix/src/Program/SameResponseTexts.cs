/*
 * Carries two string lists, entry names and response texts, which the constructor creates empty so
 * they start non-null.
 */
using System.Collections.Generic;

namespace VeldaTro.Britenix.Program {
    public class SameResponseTexts {
        public List<string> EntryNames { get; set; }
        public List<string> ResponseTexts { get; set; }
        public SameResponseTexts() {
            EntryNames = new List<string>();
            ResponseTexts = new List<string>();
        }
    }
}
