/*
 * Runs a small dialog that fetches a license file for one terminal from the external server. The
 * constructor starts a one-shot timer. Its tick first asks the server for a license already issued
 * to the terminal, and only when none comes back does the form swap the message box for the
 * key-entry panel. Entering a key, by button or by Enter, calls GetLicenseByCode, which saves the
 * returned license through FileManager and switches the visible controls to a success state or a
 * retry state. Flag becomes true only when the user closes the form with OK after a success, so
 * the caller reads it once the dialog has closed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace LicenseManagerProgram
{
    /// <summary>
    /// Форма ввода кода для получения лицензии и самого ее получения
    /// </summary>
    public partial class GetLicense : Form
    {
        /// <summary>
        /// Terminal id saved by startResponse; both server requests and every message use it as the
        /// device code.
        /// </summary>
        private string terminalId;
        /// <summary>
        /// Backing field of Flag; it stays false unless okButton is clicked.
        /// </summary>
        private bool go;

        public GetLicense(string terminalId)
        {
            InitializeComponent();
            // Must follow InitializeComponent, since startResponse writes to rtbInfo and lTopInfo
            // and starts timer1, all of which are created there.
            startResponse(terminalId);
        }

        public bool Flag { get => go; private set => go = value; }

        /// <summary>
        /// Метод устанавливающий сообщение
        /// </summary>
        /// <param name="message">Устанавливаемое сообщение</param>
        /// <param name="font">Шрифт сообщения</param>
        public void setMessage(string message, Font font, Color foreColor)
        {
            // A null font falls back to Trebuchet MS 12 and a null message clears the box, so
            // callers may pass null for either.
            if (font != null)
                rtbInfo.Font = font;
            else
                rtbInfo.Font = new Font("Trebuchet MS", 12);

            rtbInfo.ForeColor = foreColor;
            if (message != null)
                rtbInfo.Text = message;
            else
                rtbInfo.Text = "";
        }

        /// <summary>
        /// Метод начальной подготовки к получению лицензии
        /// </summary>
        /// <param name="terminalId">TerminalId.</param>
        private void startResponse(string terminalId)
        {
            Font font = new Font("Trebuchet MS", 12);

            setMessage("Поиск лицензиии для терминала \r\n\"" + terminalId + "\"\r\n" +
                       "Пожалуйста, подождите.", font, Color.Black);
            // Stored before the timer starts, because GetOldLicense reads this field on the first
            // tick.
            this.terminalId = terminalId;
            lTopInfo.Text = string.Format("Получение лицензии для терминала:\r\n\"{0}\"", terminalId);

            // The first lookup runs from the timer tick rather than here, so it happens on the UI
            // thread once the message loop is running, not inside the constructor.
            timer1.Start();
        }

       

        /// <summary>
        /// Метод для проверки и получения файла по уникальному идентификатору.
        /// </summary>
        public bool GetOldLicense()
        {

            string deviceCode = terminalId;
            bool result = false;
            try
            {
                // Any exception from the server call or from saving the file is swallowed and
                // counts as no license; no failure text is set here, and timer1_Tick then shows
                // the key panel.
                result = partOfGetOldLicense(deviceCode);
            }
            catch (Exception)
            {
            }

            Font font = new Font("Trebuchet MS", 12);
            // On success OK replaces Cancel, so the only way on is okButton, which sets Flag.
            if (result)
            {
                setMessage("Лицензия для терминала \"" + deviceCode + "\" успешно получена!", font, Color.DarkGreen);
                okButton.Visible = true;
                  okButton.Enabled=true;
                  cancelButton.Visible = false;
            }

            return result;
        }

        private bool partOfGetOldLicense(string deviceCode)
        {
            bool result = false;

            ExternalServer externServer = new ExternalServer();
            // A null reply means the server holds no license for this product and device; nothing
            // is written in that case and false is returned.
            string license = externServer.GetExistedLicense(License.GetNameOfProduct(), deviceCode);

            if (license != null)
            {
                // The file name comes from the device code and the product name, so both lookup
                // paths save a terminal's license under the same name.
                FileManager.SaveLicenseFromSite(license, FileManager.GetNameForLicense(deviceCode, License.GetNameOfProduct()));
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Same steps as partOfGetOldLicense, but asks the server to issue a license for the
        /// entered key; exceptions go to the caller.
        /// </summary>
        private bool partOfGetLicense(string deviceCode, string licCode)
        {
            bool result = false;

            ExternalServer externServer = new ExternalServer();
            string license = externServer.GetLicense(deviceCode, licCode);

            if (license != null)
            {
                FileManager.SaveLicenseFromSite(license, FileManager.GetNameForLicense(deviceCode, License.GetNameOfProduct()));
                result = true;
            }

            return result;
        }

        public bool GetLicenseByCode(string licCode)
        {
            string deviceCode = terminalId;
            Exception exp = null;

            bool result = false;
            try
            {
                result = partOfGetLicense(deviceCode, licCode);
            }
            catch (Exception e)
            {
                // Kept so the failure branch can tell a thrown error apart from a null reply.
                exp = e;
            }

            Font font = new Font("Trebuchet MS", 12);
            if (!result)
            {
                // An exception with an empty message takes the else branch, where neither the text
                // nor the log line carries error detail.
                if (exp != null && exp.Message != "")
                {
                    setMessage(string.Format(@"Произошла ошибка при получении лицензии по коду ""{0}"", для терминала ""{1}"":
""{2}""
Повторить попытку?", licCode, deviceCode, exp.Message), font, Color.DarkRed);
                    Alnotor.Log.Write(exp);
                    
                    // Both failure branches end in the same state: the message box with Repeat and
                    // Cancel, and the key panel hidden.
                    bRepeat.Visible = true;
                    rtbInfo.Visible = true;
                    pInsertKey.Visible = false;
                    cancelButton.Visible = true;

                }
                else
                {
                    setMessage(string.Format("Произошла ошибка при получении лицензии по коду \"{0}\", для терминала \"{1}\"\r\nПовторить попытку?", licCode, deviceCode), font, Color.DarkRed);
                    Alnotor.Log.Write("Произошла ошибка при восстановлении лицензии для терминала \"" + deviceCode + "\"");
   
                    bRepeat.Visible = true;
                    rtbInfo.Visible = true;
                    pInsertKey.Visible = false;
                    cancelButton.Visible = true;
                }
            }
            else
            {
                // On success OK is shown and Cancel hidden, the same end state as a license found
                // by GetOldLicense.
                setMessage(string.Format("Лицензия по коду \"{0}\" для терминала \"{1}\" успешно получена!", licCode, deviceCode), font, Color.DarkGreen);
                okButton.Enabled = true;
                  okButton.Visible = true;
                  cancelButton.Visible = false;
                  rtbInfo.Visible = true;
                  pInsertKey.Visible = false;
            }

            return result;
        }




        private void cancelButton_Click(object sender, EventArgs e)
        {
             this.Close();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Flag is set before Close so it is already true when the form has closed.
            Flag = true;
            this.Close();
        }


        /// <summary>
        /// Обработка таймера
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            // Shows the key panel only when no existing license was found; on success
            // GetOldLicense has already shown OK.
            if (!GetOldLicense())
            {
                pInsertKey.Visible = true;
                rtbInfo.Visible = false;
                cancelButton.Visible = false;
            }
            // Stopping here makes the lookup run only once per form.
            timer1.Stop();
        }

        private void bCancel2_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Обработчик нажатия на кнопку "Отмена" на панели ввода кода
        /// </summary>
        private void bCancel2_Click_1(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Обработчик нажатия на кнопку для получения лицензии
        /// </summary>
        private void bGetLicense_Click(object sender, EventArgs e)
        {
            Font font = new Font("Trebuchet MS", 12);

            // This waiting text is set only on the button path; pressing Enter in tbCode calls
            // TryGetLicense directly and skips it.
            setMessage(string.Format("Получение лицензиии по коду \"{0}\" для терминала \r\n\"{1}\"\r\n" +
                       "Пожалуйста, подождите.", tbCode.Text, terminalId), font, Color.Black);

            TryGetLicense();
        }

        /// <summary>
        /// Метод попытки получения лицензии по коду, с проверкой корректности введения кодов.
        /// </summary>
        private void TryGetLicense()
        {
            // An empty key only raises a message box; the panel stays open and focus goes back to
            // tbCode.
            if (tbCode.Text != "" && tbCode.Text != null)
            {
                bRepeat.Visible = false;
                rtbInfo.Visible = true;
                pInsertKey.Visible = false;
                cancelButton.Visible = true;
                okButton.Visible = false;
                // Refresh repaints at once so the panel swap and the waiting text appear before
                // the blocking call; the sleep then holds the UI thread for two seconds before the
                // request.
                this.Refresh();
                Thread.Sleep(2000);

                // The request runs on the UI thread, so the form does not respond until
                // GetLicenseByCode returns.
                GetLicenseByCode(tbCode.Text);
            }
            else
                MessageBox.Show("Введите ключ активации!", "Получение лицензии", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            tbCode.Focus();
        }

        /// <summary>
        /// Установка реакции на нажатие Enter на элементе Textbox
        /// </summary>
        private void tbCode_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only Enter triggers a request; other keys reach the text box unchanged.
            if (e.KeyChar == (char)Keys.Enter)
                TryGetLicense();
        }

        /// <summary>
        /// Установка реакции на нажатие кнопки "Повторить"
        /// </summary>
        private void bRepeat_Click(object sender, EventArgs e)
        {
            // Returns to the key-entry state with an empty key, the same layout timer1_Tick sets
            // when no existing license was found.
            pInsertKey.Visible = true;
            rtbInfo.Visible = false;
            cancelButton.Visible = false;

            tbCode.Text = "";
            tbCode.Focus();
            bRepeat.Visible = false;
        }
    }
}
