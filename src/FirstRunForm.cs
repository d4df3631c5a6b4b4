/*
 * Shows a registration prompt whose single button behaves in one of two modes, chosen by the
 * constructor flag. In trial mode the button starts disabled, and a background thread counts down
 * once a second, routing each text change through UpdateButton, which hands it to the UI thread
 * via InvokeUpdateButton; the button is enabled when the count ends. In expired mode the button
 * reads Exit and switches to Continue once both name and key are non-blank. A click stores the
 * trimmed name and key in public fields for the caller to read after the form closes.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace MCiTunesSynchronizer
{
    public class FirstRunForm : Form
    {
        /// <summary>
        /// Raised from the worker thread; its handler marshals to InvokeUpdateButton so the button
        /// is only touched on the UI thread. Both events are subscribed only in trial mode.
        /// </summary>
        protected event ContinueButtonHandler UpdateButton;
        protected event ContinueButtonHandler InvokeUpdateButton;

        protected delegate void ContinueButtonHandler(bool enable, string text);

        Thread _thread;
        bool _expired;

        /// <summary>
        /// Set only by a button click, including when the button reads Exit; closing the form any
        /// other way leaves it false and both license strings empty.
        /// </summary>
        public bool ClickedContinue = false;
        public string LicenseKey = string.Empty;
        public string LicenseName = string.Empty;

        IContainer components = null;
        Button buyButton;
        GroupBox licenseGroupBox;
        Label keyLabel;
        Label nameLabel;
        TextBox keyBox;
        TextBox nameBox;
        Label copyrightLabel;
        PictureBox logoBox;
        Button continueButton;
        Label registerLabel2;
        Label benefitLabel2;
        Label benefitLabel1;
        Label emailLabel3;
        Label emailLabel2;
        Label emailLabel1;
        Label priceLabel;
        Label registerLabel1;
        
        public FirstRunForm(bool expired)
        {
            InitializeComponent();

            _expired = expired;

            if (_expired)
            {
                registerLabel1.Text = "Your 30-day trial has expired.";
                registerLabel2.Text = "To continue, please register.";

                continueButton.Text = "Exit";
                continueButton.Enabled = true;
            }
            else
            {
                // Stays disabled for about six seconds, until the countdown thread finishes.
                continueButton.Enabled = false;

                InvokeUpdateButton += new ContinueButtonHandler(FirstRunForm_InvokeUpdateButton);
                UpdateButton += new ContinueButtonHandler(FirstRunForm_UpdateButton);

                // spin up the thread to enable the continue button
                _thread = new Thread(new ThreadStart(DoContinueButton));
                _thread.Start();
            }
        }

        void FirstRunForm_InvokeUpdateButton(bool enable, string text)
        {
            continueButton.Text = text;
            continueButton.Enabled = enable;
            continueButton.Refresh();
        }

        void FirstRunForm_UpdateButton(bool enable, string text)
        {
            // Invoke blocks the worker until the UI thread has applied the change.
            this.Invoke(InvokeUpdateButton, enable, text);
        }

        void buyButton_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start("http://www.vendor.example/mcis.html");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AboutBox.AssemblyTitle);
            }
        }

        void continueButton_Click(object sender, EventArgs e)
        {
            ClickedContinue = true;
            // Trimmed, so whitespace-only input becomes empty.
            LicenseKey = keyBox.Text.Trim();
            LicenseName = nameBox.Text.Trim();
            Close();
        }

        void DoContinueButton()
        {
            // Six one-second sleeps: the button shows "Continue (5)" after the first second and
            // "Continue (0)" after the sixth, then becomes enabled.
            for (int i = 5; i >= 0; i--)
            {
                Thread.Sleep(1000);
                UpdateButton(false, string.Format("Continue ({0})", i));
            }
            UpdateButton(true, "Continue");
        }

        void FirstRunForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_thread != null)
            {
                // Stops a countdown that is still running so it does not keep calling into a
                // closing form; _thread is null in expired mode.
                _thread.Abort();
            }
        }

        void nameBox_TextChanged(object sender, EventArgs e)
        {
            ValidateText();
        }

        void keyBox_TextChanged(object sender, EventArgs e)
        {
            ValidateText();
        }

        void ValidateText()
        {
            // In trial mode the countdown owns the button text, so only expired mode reacts here;
            // Enabled is never changed.
            if (_expired)
            {
                if (nameBox.Text.Trim() != string.Empty &&
                    keyBox.Text.Trim() != string.Empty)
                {
                    continueButton.Text = "Continue";
                }
                else
                {
                    continueButton.Text = "Exit";
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FirstRunForm));
            licenseGroupBox = new GroupBox();
            keyLabel = new Label();
            nameLabel = new Label();
            keyBox = new TextBox();
            nameBox = new TextBox();
            copyrightLabel = new Label();
            continueButton = new Button();
            buyButton = new Button();
            logoBox = new PictureBox();
            registerLabel2 = new Label();
            benefitLabel2 = new Label();
            benefitLabel1 = new Label();
            emailLabel3 = new Label();
            emailLabel2 = new Label();
            emailLabel1 = new Label();
            priceLabel = new Label();
            registerLabel1 = new Label();
            licenseGroupBox.SuspendLayout();
            ((ISupportInitialize)logoBox).BeginInit();
            SuspendLayout();
            // 
            // licenseGroupBox
            // 
            licenseGroupBox.Controls.Add(keyLabel);
            licenseGroupBox.Controls.Add(nameLabel);
            licenseGroupBox.Controls.Add(keyBox);
            licenseGroupBox.Controls.Add(nameBox);
            licenseGroupBox.Location = new Point(12, 83);
            licenseGroupBox.Name = "licenseGroupBox";
            licenseGroupBox.Size = new Size(288, 85);
            licenseGroupBox.TabIndex = 15;
            licenseGroupBox.TabStop = false;
            licenseGroupBox.Text = "License";
            // 
            // keyLabel
            // 
            keyLabel.AutoSize = true;
            keyLabel.Location = new Point(26, 51);
            keyLabel.Name = "keyLabel";
            keyLabel.Size = new Size(25, 13);
            keyLabel.TabIndex = 2;
            keyLabel.Text = "Key";
            // 
            // nameLabel
            // 
            nameLabel.AutoSize = true;
            nameLabel.Location = new Point(16, 25);
            nameLabel.Name = "nameLabel";
            nameLabel.Size = new Size(35, 13);
            nameLabel.TabIndex = 0;
            nameLabel.Text = "Name";
            // 
            // keyBox
            // 
            keyBox.Location = new Point(57, 48);
            keyBox.Name = "keyBox";
            keyBox.Size = new Size(210, 20);
            keyBox.TabIndex = 3;
            keyBox.TextChanged += new EventHandler(keyBox_TextChanged);
            // 
            // nameBox
            // 
            nameBox.Location = new Point(57, 22);
            nameBox.Name = "nameBox";
            nameBox.Size = new Size(161, 20);
            nameBox.TabIndex = 1;
            nameBox.TextChanged += new EventHandler(nameBox_TextChanged);
            // 
            // copyrightLabel
            // 
            copyrightLabel.AutoSize = true;
            copyrightLabel.Location = new Point(76, 14);
            copyrightLabel.Name = "copyrightLabel";
            copyrightLabel.Size = new Size(134, 13);
            copyrightLabel.TabIndex = 12;
            copyrightLabel.Text = "MCiS © Jane Doe 2010";
            // 
            // continueButton
            // 
            continueButton.Enabled = false;
            continueButton.Location = new Point(118, 183);
            continueButton.Name = "continueButton";
            continueButton.Size = new Size(76, 26);
            continueButton.TabIndex = 17;
            continueButton.Text = "Continue";
            continueButton.UseVisualStyleBackColor = true;
            continueButton.Click += new EventHandler(continueButton_Click);
            // 
            // buyButton
            // 
            buyButton.Cursor = Cursors.Hand;
            buyButton.FlatAppearance.BorderColor = SystemColors.Control;
            buyButton.FlatAppearance.BorderSize = 0;
            buyButton.FlatAppearance.MouseDownBackColor = SystemColors.Control;
            buyButton.FlatAppearance.MouseOverBackColor = SystemColors.Control;
            buyButton.FlatStyle = FlatStyle.Flat;
            buyButton.Image = Properties.Resources.btn_buynowCC_LG;
            buyButton.Location = new Point(72, 222);
            buyButton.Name = "buyButton";
            buyButton.Size = new Size(166, 54);
            buyButton.TabIndex = 18;
            buyButton.UseVisualStyleBackColor = true;
            buyButton.Click += new EventHandler(buyButton_Click);
            // 
            // logoBox
            // 
            logoBox.Image = Properties.Resources.HP_iTunes_icon;
            logoBox.Location = new Point(17, 13);
            logoBox.Name = "logoBox";
            logoBox.Size = new Size(51, 50);
            logoBox.TabIndex = 16;
            logoBox.TabStop = false;
            // 
            // registerLabel2
            // 
            registerLabel2.AutoSize = true;
            registerLabel2.Location = new Point(76, 50);
            registerLabel2.Name = "registerLabel2";
            registerLabel2.Size = new Size(140, 13);
            registerLabel2.TabIndex = 26;
            registerLabel2.Text = "after your 30-day trial period.";
            // 
            // benefitLabel2
            // 
            benefitLabel2.AutoSize = true;
            benefitLabel2.Location = new Point(72, 321);
            benefitLabel2.Name = "benefitLabel2";
            benefitLabel2.Size = new Size(160, 13);
            benefitLabel2.TabIndex = 25;
            benefitLabel2.Text = "entitles you to a year of updates.";
            // 
            // benefitLabel1
            // 
            benefitLabel1.AutoSize = true;
            benefitLabel1.Location = new Point(55, 306);
            benefitLabel1.Name = "benefitLabel1";
            benefitLabel1.Size = new Size(199, 13);
            benefitLabel1.TabIndex = 24;
            benefitLabel1.Text = "Registering removes this nag screen and";
            // 
            // emailLabel3
            // 
            emailLabel3.AutoSize = true;
            emailLabel3.Location = new Point(94, 367);
            emailLabel3.Name = "emailLabel3";
            emailLabel3.Size = new Size(113, 13);
            emailLabel3.TabIndex = 23;
            emailLabel3.Text = "Please allow 24 hours.";
            // 
            // emailLabel2
            // 
            emailLabel2.AutoSize = true;
            emailLabel2.Location = new Point(80, 352);
            emailLabel2.Name = "emailLabel2";
            emailLabel2.Size = new Size(138, 13);
            emailLabel2.TabIndex = 22;
            emailLabel2.Text = "containing your license key.";
            // 
            // emailLabel1
            // 
            emailLabel1.AutoSize = true;
            emailLabel1.Location = new Point(42, 337);
            emailLabel1.Name = "emailLabel1";
            emailLabel1.Size = new Size(225, 13);
            emailLabel1.TabIndex = 21;
            emailLabel1.Text = "On registering, you will shortly receive an email";
            // 
            // priceLabel
            // 
            priceLabel.AutoSize = true;
            priceLabel.Location = new Point(21, 291);
            priceLabel.Name = "priceLabel";
            priceLabel.Size = new Size(271, 13);
            priceLabel.TabIndex = 20;
            priceLabel.Text = "Registering MC && iTunes Synchronizer costs $12 (USD).";
            // 
            // registerLabel1
            // 
            registerLabel1.AutoSize = true;
            registerLabel1.Location = new Point(76, 35);
            registerLabel1.Name = "registerLabel1";
            registerLabel1.Size = new Size(195, 13);
            registerLabel1.TabIndex = 19;
            registerLabel1.Text = "Please consider registering this software";
            // 
            // FirstRunForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(312, 395);
            Controls.Add(registerLabel2);
            Controls.Add(benefitLabel2);
            Controls.Add(benefitLabel1);
            Controls.Add(emailLabel3);
            Controls.Add(emailLabel2);
            Controls.Add(emailLabel1);
            Controls.Add(priceLabel);
            Controls.Add(registerLabel1);
            Controls.Add(buyButton);
            Controls.Add(licenseGroupBox);
            Controls.Add(copyrightLabel);
            Controls.Add(logoBox);
            Controls.Add(continueButton);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FirstRunForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            Text = "MC & iTunes Synchronizer";
            FormClosing += new FormClosingEventHandler(FirstRunForm_FormClosing);
            licenseGroupBox.ResumeLayout(false);
            licenseGroupBox.PerformLayout();
            ((ISupportInitialize)logoBox).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
