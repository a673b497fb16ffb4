/*
 * Exercises the instrument designer window with template files that lie beside the test assembly.
 * A template is loaded into the designer's widget, its maximum is changed through the DesignerForm
 * grid, and it is saved to a temporary file and loaded back. A file whose root element is not an
 * instrument gives an error message. Buttons are pressed by calling their click handlers, and each
 * file dialog is answered beforehand with Ui.ChooseFile. A second test checks only that the user
 * manual beside the program is a PDF.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Caltalix.Windows.UI.Support;
using PerpetuumSoft.Instrumentation.Model;
using PerpetuumSoft.Instrumentation.Windows.Forms;
using Xunit;

namespace Caltalix.Tests
{
    public class DesignerTests
    {
        /// <summary>
        /// Templates and the manual are looked up in the folder the test assembly runs from.
        /// </summary>
        private static readonly string ApplicationFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

        [Fact]
        public void ATemplateIsLoadedEditedInTheDesignerAndSaved()
        {
            Ui.Run(delegate
            {
                Ui.NewUser();
                PerpetuumComponentDesigner designer = new PerpetuumComponentDesigner();
                designer.Show();
                Ui.ChooseFile(Path.Combine(ApplicationFolder, "Templates", "Tank1.xml"));
                Ui.Call(designer, "btnTemplateFilepath_Click", null, EventArgs.Empty);
                IndicatorWidget widget = Ui.Field<IndicatorWidget>(designer, "mainControl");
                // Loading a template places the widget, held in the field mainControl, inside the
                // panel pnlMainControl.
                Assert.Same(Ui.Field<Panel>(designer, "pnlMainControl"), widget.Parent);
                Assert.Equal("Tank 1", widget.Instrument.Text);

                // Run Designer: the maximum changed in the designer's grid, then OK
                Ui.Dialogs["DesignerForm"] = delegate(Form form)
                {
                    ((PropertyGrid)form.Controls.OfType<PropertyGrid>().Single()).SelectedGridItem.Parent.GridItems["Maximum"].PropertyDescriptor.SetValue(((PerpetuumSoft.Instrumentation.Windows.Forms.Design.DesignerForm)form).Instrument, 250.0);
                    // The AcceptButton is the OK button, whose DialogResult is OK, so clicking it
                    // ends the dialog as OK.
                    form.AcceptButton.PerformClick();
                };
                Ui.Call(designer, "lnkRunDesigner_Click", null, EventArgs.Empty);
                // The widget holds the edited instrument, so the maximum of 250 came back from the
                // dialog.
                Assert.Equal(250, widget.Instrument.Maximum);

                // A fresh file name in the temp folder means the save never meets an older file.
                string saved = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
                Ui.ChooseFile(saved);
                Ui.Call(designer, "btnSavingFilepath_Click", null, EventArgs.Empty);
                // Loading another template in between shows that the values read afterwards come
                // from the saved file, not from what the widget still held.
                Ui.ChooseFile(Path.Combine(ApplicationFolder, "Templates", "Led1.xml"));
                Ui.Call(designer, "btnTemplateFilepath_Click", null, EventArgs.Empty);
                Ui.ChooseFile(saved);
                Ui.Call(designer, "btnTemplateFilepath_Click", null, EventArgs.Empty);
                Assert.Equal(250, widget.Instrument.Maximum);
                Assert.Equal("Tank 1", widget.Instrument.Text);

                string notATemplate = Path.Combine(Path.GetTempPath(), "not-a-template.xml");
                // The root element Workspace is not Instrument, so XSerializationManager.Read
                // throws a FormatException whose message names the file. The test expects that
                // text among the shown messages.
                File.WriteAllText(notATemplate, "<Workspace />");
                Ui.ChooseFile(notATemplate);
                Ui.Call(designer, "btnTemplateFilepath_Click", null, EventArgs.Empty);
                Assert.Contains(Ui.Messages, message => message.Contains("not-a-template.xml is not an instrument template"));
            });
        }

        [Fact]
        public void TheUserManualShipsBesideTheProgram()
        {
            byte[] manual = File.ReadAllBytes(Path.Combine(ApplicationFolder, "uC-Probe-User-Manual.pdf"));
            // A PDF file begins with the four ASCII bytes %PDF.
            Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(manual, 0, 4));
        }
    }
}
