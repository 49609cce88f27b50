/*
 * Edits one recon group's deviation settings through CReconcile. The constructor loads the stored
 * limit and flag into the properties and the controls. OK saves the control values, copies them
 * into the properties and closes with DialogResult.OK, while Cancel closes with the loaded values
 * still in place.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EvvaFen
{
    /// <summary>
    /// The recon group's deviation settings for reconciling by hand: the largest deviation allowed
    /// and whether the deviation transaction takes its information from the newest transaction.
    /// OK stores them in the recon group; the properties hold the group's settings after the
    /// dialog closes, whether it was saved or cancelled.
    /// </summary>
    public partial class FReconcileSettings : Form
    {
        private readonly int reconGroupID;
        private readonly Label labelDeviationLimit = new Label();
        private readonly NumericUpDown numericDeviationLimit = new NumericUpDown();
        private readonly CheckBox checkBoxFromNewest = new CheckBox();
        private readonly Button buttonOK = new Button();
        private readonly Button buttonCancel = new Button();

        public FReconcileSettings(int reconGroupID)
        {
            this.reconGroupID = reconGroupID;
            InitializeComponent();
            bool fromNewest;
            DeviationLimit = CReconcile.LoadDeviationSettings(reconGroupID, out fromNewest);
            DeviationTransInfoFromNewest = fromNewest;
            // The stored value is clamped into the control's range, because an out-of-range Value
            // would throw: -5 shows as 0 and 2,000,000,000 shows as 1,000,000,000. The property
            // keeps the unclamped value.
            numericDeviationLimit.Value = Math.Min(numericDeviationLimit.Maximum, Math.Max(0, DeviationLimit));
            checkBoxFromNewest.Checked = DeviationTransInfoFromNewest;
        }

        public decimal DeviationLimit { get; private set; }

        public bool DeviationTransInfoFromNewest { get; private set; }

        private void InitializeComponent()
        {
            Text = AppSetting.resourceManager.GetString("FReconcileSettings_Text");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(520, 130);
            Font = AppSetting.fontStandard;

            labelDeviationLimit.Name = "labelDeviationLimit";
            labelDeviationLimit.Text = AppSetting.resourceManager.GetString("FReconcileSettings_labelDeviationLimit");
            labelDeviationLimit.Location = new Point(12, 17);
            labelDeviationLimit.Size = new Size(250, 20);

            numericDeviationLimit.Name = "numericDeviationLimit";
            numericDeviationLimit.DecimalPlaces = 2;
            numericDeviationLimit.Maximum = 1000000000;
            numericDeviationLimit.Increment = 0.01m;
            numericDeviationLimit.Location = new Point(370, 15);
            numericDeviationLimit.Size = new Size(138, 20);

            checkBoxFromNewest.Name = "checkBoxFromNewest";
            checkBoxFromNewest.Text = AppSetting.resourceManager.GetString("FReconcileSettings_checkBoxFromNewest");
            checkBoxFromNewest.Location = new Point(12, 50);
            checkBoxFromNewest.Size = new Size(496, 24);

            buttonOK.Name = "buttonOK";
            buttonOK.Text = AppSetting.resourceManager.GetString("FReconcileSettings_buttonOK");
            buttonOK.Location = new Point(352, 92);
            buttonOK.Size = new Size(75, 27);
            buttonOK.Click += new EventHandler(buttonOK_Click);

            buttonCancel.Name = "buttonCancel";
            buttonCancel.Text = AppSetting.resourceManager.GetString("FReconcileSettings_buttonCancel");
            buttonCancel.Location = new Point(433, 92);
            buttonCancel.Size = new Size(75, 27);
            buttonCancel.DialogResult = DialogResult.Cancel;

            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            Controls.Add(labelDeviationLimit);
            Controls.Add(numericDeviationLimit);
            Controls.Add(checkBoxFromNewest);
            Controls.Add(buttonOK);
            Controls.Add(buttonCancel);
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // The settings are stored first and the properties are updated only after
            // SaveDeviationSettings returns.
            CReconcile.SaveDeviationSettings(reconGroupID, numericDeviationLimit.Value, checkBoxFromNewest.Checked);
            DeviationLimit = numericDeviationLimit.Value;
            DeviationTransInfoFromNewest = checkBoxFromNewest.Checked;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
