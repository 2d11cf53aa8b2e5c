/*
 * Shows the settings read from one config file in a categorized PropertyGrid and writes them back
 * when saved. The XmlSettingsProvider loads the file and the ActivePublisherConfigFile wraps it
 * for editing. Save validates, copies the edited Settings onto the provider, saves and closes.
 * Cancel or Escape closes without writing, and a validation error is shown in a message box with
 * the window left open.
 */
using System;
using System.Windows.Forms;
using Telrivio.ActivePublisher;

namespace ConfigureActivePublisher
{
    public class FConfigureActivePublisher : Form
    {
        private XmlSettingsProvider settingsProvider;
        private ActivePublisherConfigFile config;

        public FConfigureActivePublisher(string configFile)
        {
            settingsProvider = new XmlSettingsProvider(configFile);
            config = new ActivePublisherConfigFile(settingsProvider);

            var propertyGrid = new PropertyGrid();
            propertyGrid.Dock = DockStyle.Fill;
            propertyGrid.PropertySort = PropertySort.Categorized;
            propertyGrid.SelectedObject = config;

            var saveButton = new Button();
            saveButton.Text = "Save";
            saveButton.Click += SaveButton_Click;
            var cancelButton = new Button();
            cancelButton.Text = "Cancel";
            cancelButton.Click += (sender, e) => Close();

            // With RightToLeft flow and Cancel added first, Cancel sits at the right edge and Save
            // to its left.
            var buttonPanel = new FlowLayoutPanel();
            buttonPanel.Dock = DockStyle.Bottom;
            buttonPanel.FlowDirection = FlowDirection.RightToLeft;
            buttonPanel.AutoSize = true;
            buttonPanel.Controls.Add(cancelButton);
            buttonPanel.Controls.Add(saveButton);

            Text = "Configure ActivePublisher";
            Width = 500;
            Height = 350;
            // Adding the grid before the bottom panel lets the panel take its docked strip first,
            // so the Fill grid gets only the space that remains.
            Controls.Add(propertyGrid);
            Controls.Add(buttonPanel);
            AcceptButton = saveButton;
            CancelButton = cancelButton;
        }

        private void SaveButton_Click(object sender, EventArgs e)
        {
            try
            {
                config.ValidateSettings();
                settingsProvider.Settings = config.Settings;
                settingsProvider.Save();
                Close();
            }
            catch (ActivePublisherConfigFileException x)
            {
                MessageBox.Show(x.Message);
            }
        }
    }
}
