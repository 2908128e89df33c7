using iTextSharp.text;
using iTextSharp.text.pdf;
using Melmeno.ViewModels.DeviceData;
using Midafen.Languages;

namespace Melmeno.Views
{
    /// <summary>
    /// Draws the header and footer of every report page: in the top margin the meter id and serial
    /// number, the report period, the log file (when the data came from one) and the test engineer;
    /// in the bottom margin the page number.
    /// </summary>
    public class PdfPageEventHandler : PdfPageEventHelper
    {
        private const string DateFormat = "yyyy-MM-dd HH:mm";
        private readonly MeterHealthCheck mHealthCheck;
        private readonly LanguageManager mLangMan;
        private readonly Font mFont;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPageEventHandler"/> class.
        /// </summary>
        /// <param name="healthCheck">The health check the report shows.</param>
        /// <param name="langMan">The language manager for the labels.</param>
        public PdfPageEventHandler(MeterHealthCheck healthCheck, LanguageManager langMan)
        {
            this.mHealthCheck = healthCheck;
            this.mLangMan = langMan;
            this.mFont = new Font(BaseFont.CreateFont("Helvetica", "Cp1252", true), 8);
        }

        /// <summary>
        /// Writes the header and footer once the page's content is complete.
        /// </summary>
        public override void OnEndPage(PdfWriter writer, Document document)
        {
            PdfContentByte canvas = writer.DirectContent;
            float left = document.Left;
            float right = document.Right;
            float top = document.PageSize.Height - 40;

            MeterParameters meter = this.mHealthCheck.MeterInformation;
            this.Write(canvas, Element.ALIGN_LEFT, this.GetText("LblMeterIdStr") + ": " + meter.IdString, left, top);
            this.Write(canvas, Element.ALIGN_RIGHT, this.GetText("LblMeterSrNo") + ": " + meter.SerialNumber, right, top);
            this.Write(canvas, Element.ALIGN_LEFT, this.GetText("LblReportPeriod") + ": " +
                       this.mHealthCheck.ReportStartDate.ToString(DateFormat) + " - " +
                       this.mHealthCheck.ReportEndDate.ToString(DateFormat), left, top - 12);
            this.Write(canvas, Element.ALIGN_RIGHT, this.GetText("LblTestEngineer") + ": " +
                       this.mHealthCheck.AppliedSetting.TestEngineer, right, top - 12);
            if (!string.IsNullOrEmpty(this.mHealthCheck.LogFileName))
            {
                this.Write(canvas, Element.ALIGN_LEFT, this.GetText("LblLogFile") + ": " +
                           System.IO.Path.GetFileName(this.mHealthCheck.LogFileName), left, top - 24);
            }

            this.Write(canvas, Element.ALIGN_CENTER, this.GetText("LblPage") + " " + writer.PageNumber,
                       (left + right) / 2, document.Bottom - 20);
        }

        private string GetText(string key)
        {
            return (this.mLangMan == null) ? key : this.mLangMan.GetText(key);
        }

        private void Write(PdfContentByte canvas, int alignment, string text, float x, float y)
        {
            ColumnText.ShowTextAligned(canvas, alignment, new Phrase(text, this.mFont), x, y, 0);
        }
    }
}
