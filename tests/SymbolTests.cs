/*
 * Covers reading symbols from ELF files and how the Symbol Browser ties them to components. The
 * reader is checked on 32- and 64-bit files in both byte orders. The browser test checks symbols
 * on a focused gauge and watches the tick follow the selected component. The filter test calls the
 * browser's static check directly, and the last test feeds plain text as a symbol file.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Caltalix.Windows.UCProbe.SharedData;
using Caltalix.Windows.UI;
using Caltalix.Windows.UI.Support;
using Xunit;

namespace Caltalix.Tests
{
    public class SymbolTests
    {
        [Fact]
        public void ElfFilesOfEitherWidthAndByteOrderGiveTheirDataObjects()
        {
            foreach (string name in new[] { "target32le.elf", "target32be.elf", "target64le.elf", "target64be.elf" })
            {
                // The 64-bit files place the data at 0x80000000, the 32-bit ones at 0x20000000.
                ulong baseAddress = name.Contains("64") ? 0x80000000UL : 0x20000000UL;
                List<BrowserSymbol> symbols = SymbolFile.ReadElf(Screens.DataFile(name));
                // Symbols come back sorted by name, not by address: Speed lies lowest at
                // base+0x10, then Level at +0x14, Flag at +0x16 and Total at +0x18, with sizes 1,
                // 2, 4 and 8 in name order.
                Assert.Equal(new[] { "Flag", "Level", "Speed", "Total" }, symbols.Select(symbol => symbol.Name));
                Assert.Equal(new[] { baseAddress + 0x16, baseAddress + 0x14, baseAddress + 0x10, baseAddress + 0x18 }, symbols.Select(symbol => symbol.Address));
                Assert.Equal(new[] { 1, 2, 4, 8 }, symbols.Select(symbol => symbol.Size));
            }
        }

        [Fact]
        public void SymbolsCheckedInTheBrowserAreAttachedToTheFocusedComponent()
        {
            Ui.Run(delegate
            {
                MainWindow mainWindow = Ui.Start();
                string file = Screens.DataFile("target64be.elf");
                Screens.OpenSymbolFile(mainWindow, file);
                TreeNode fileNode = Screens.SymbolTree(mainWindow).Nodes[0];
                Assert.Equal("target64be.elf", fileNode.Text);
                // The third node is Speed in name order, at 0x80000000 + 0x10.
                Assert.Equal("Speed   0x80000010   4 bytes", fileNode.Nodes[2].Text);
                Control gauge = Screens.Drop(mainWindow, "rbbDial1", 40, 40);
                Control workbook = Screens.Drop(mainWindow, "rbbWorkbook", 300, 40);

                // The click gives the gauge the focus, so the next check binds Level to it and the
                // property grid shows it.
                Screens.Click(gauge);
                Screens.CheckSymbol(mainWindow, file, "Level", true);
                Assert.Equal("Level", ((IComponent)gauge).Data.InternalData.Symbols.Single().Name);
                Assert.Equal("Level", ((ComponentSettings)Ui.Field<PropertyGrid>(mainWindow.PropertiesEditorRef, "propertyGrid").SelectedObject).Symbols);

                // Another component's symbols are checked when it is selected
                Screens.Click(workbook);
                // Node 1 is Level; its tick reflects the selected component's symbols, off for the
                // workbook and back on for the gauge.
                Assert.False(fileNode.Nodes[1].Checked);
                Screens.Click(gauge);
                Assert.True(fileNode.Nodes[1].Checked);

                // Unchecking removes the symbol from the focused component again.
                Screens.CheckSymbol(mainWindow, file, "Level", false);
                Assert.Empty(((IComponent)gauge).Data.InternalData.Symbols);
            });
        }

        [Fact]
        public void TheNameMaskShowsTheMatchingSymbolsOnly()
        {
            // With no filters every name is shown.
            List<Filter> filters = new List<Filter>();
            Assert.True(SymbolBrowser.IsShown(filters, "Speed"));
            Filter mask = new Filter();
            // * stands for any run of characters and ? for one; "s*d" matches "Speed", so matching
            // does not depend on case.
            mask.Mask = "s*d";
            mask.Enabled = true;
            filters.Add(mask);
            Assert.True(SymbolBrowser.IsShown(filters, "Speed"));
            Assert.False(SymbolBrowser.IsShown(filters, "Level"));
            mask.Mask = "L?vel";
            Assert.True(SymbolBrowser.IsShown(filters, "Level"));
            // A disabled filter has no effect, so Speed is shown again even against the "L?vel"
            // mask.
            mask.Enabled = false;
            Assert.True(SymbolBrowser.IsShown(filters, "Speed"));

            // A filter that hides what it matches leaves the other filters as they are
            mask.Mask = "s*d";
            mask.Enabled = true;
            Filter hide = new Filter();
            hide.Mask = "Level";
            hide.Enabled = true;
            // FilterOut hides the names this filter matches; Speed still passes the "s*d" mask
            // while Level is hidden.
            hide.FilterOut = true;
            filters.Add(hide);
            Assert.True(SymbolBrowser.IsShown(filters, "Speed"));
            Assert.False(SymbolBrowser.IsShown(filters, "Level"));
        }

        [Fact]
        public void AFileThatIsNotElfGivesAMessageAndLoadsNothing()
        {
            Ui.Run(delegate
            {
                MainWindow mainWindow = Ui.Start();
                string notElf = Path.Combine(Path.GetTempPath(), "not-elf.txt");
                // Long enough to be read as a header, so the refusal comes from the content and
                // not from a short file.
                File.WriteAllText(notElf, "uC/Probe symbol file? No: plain text that is long enough to be read as an ELF header.");
                Screens.OpenSymbolFile(mainWindow, notElf);
                Assert.Contains(Ui.Messages, message => message.Contains("not-elf.txt is not an ELF file"));
                Assert.Empty(Screens.SymbolTree(mainWindow).Nodes);
                // Nothing is added to the main window's list of symbol files either.
                Assert.Equal(0, mainWindow.GetSymbolFiles().Files.Count);
            });
        }
    }
}
