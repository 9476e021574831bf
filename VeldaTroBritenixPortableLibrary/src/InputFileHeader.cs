/*
 * A plain property bag for an input file's header: version text, project name, creating user and
 * time, plus key, options and questionnaire byte arrays.
 */
using System;
using System.IO.Compression;

namespace VeldaTro.Britenix.Portable.Library
{
    public class InputFileHeader
    {
        public string Version { get; set; }

        public string ProjectName { get; set; }

        public string UserCreated { get; set; }

        public DateTime DateCreated  { get; set; }

        public byte[] Key { get; set; }

        public byte[] Options { get; set; }

        public byte[] Questionnaire { get; set; }
    }
}
