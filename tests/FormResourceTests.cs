using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using VeldaTro.Britenix.Program;
using Xunit;

namespace VeldaTro.Britenix.Tests
{
    /// <summary>
    /// Every window's designer code applies its texts, places and images from its own resources, so a
    /// resource that cannot be read stops the window from opening. (The windows themselves need the
    /// main window Companion, which Mono cannot load: its WpfP field is a WPF type.)
    /// </summary>
    public class FormResourceTests
    {
        [Fact]
        public void EveryWindowResourceReadsAndApplies()
        {
            var asm = typeof(FormDataOpen).Assembly;
            string[] names = asm.GetManifestResourceNames().Where(n => n.EndsWith(".resources") && !n.EndsWith(".g.resources")).ToArray();
            Assert.Contains("VeldaTro.Britenix.Program.Companion.resources", names);
            foreach (string name in names)
            {
                var rm = new ResourceManager(name.Substring(0, name.Length - ".resources".Length), asm);
                foreach (DictionaryEntry entry in rm.GetResourceSet(System.Globalization.CultureInfo.InvariantCulture, true, true))
                {
                    if (entry.Value is ImageListStreamer stream)
                        Assert.NotEmpty(new ImageList { ImageStream = stream }.Images);
                }
            }

            // The data open dialog takes its title from its resources, as its designer code asks.
            var panel = new Panel();
            new ComponentResourceManager(typeof(FormDataOpen)).ApplyResources(panel, "$this");
            Assert.False(string.IsNullOrEmpty(panel.Text));
        }
    }
}
