/*
 * Builds a meter health-check report as a PDF in memory, shows it in a C1PdfViewer and, on
 * request, saves it to disk together with a CSV of the data. When the data context becomes a
 * MeterHealthCheck, OnDataContextChanged stores it with its language manager and calls
 * UpdateReport. UpdateReport writes the sections in a fixed order, each a translated heading
 * followed by a table from one of the Get builders, into mPdfStream, then hands that stream to a
 * new viewer. The builders share the same layout helpers (CreateTable, CreateTableColumns,
 * CreateTableHeader, CreateCell, GetParagraph). Status cells come from limit comparisons, with
 * CheckAGCLevel and GetColor for the level ratios, and graph controls are turned into images by
 * GetBitmap. DoSave writes the bytes of the stream the latest UpdateReport filled, so a report
 * must have been built before a save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using C1.WPF.PdfViewer;
using Midafen.Languages;
using Midafen.MVVM;
using Midafen.MVVM.Enums;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Melmeno.ViewModels.DeviceData;
using Color = System.Windows.Media.Color;
using Colors = System.Windows.Media.Colors;
using System.Windows.Input;
using Melmeno.Common;
using Melmeno.Common.DebugLog;
using Melmeno.Common.Enums;
using Melmeno.Common.GasData;
using Melmeno.Common.Maths;
using Constants = Melmeno.Common.Constants;

namespace Melmeno.Views
{
    /// <summary>
    /// Interaction logic for VReport.xaml
    /// </summary>
    public partial class VReport : ViewBase
    {
        #region Private Structures
        /// <summary>
        /// Pairs a formatted value with its unit symbol. Tables that have a unit column print
        /// Symbol in its own cell; the two-column tables print only Value.
        /// </summary>
        private struct ValueData
        {
            #region Properties
            public string Value { get; private set; }
            public string Symbol { get; private set; }
            #endregion Properties

            #region Construction
            /// <summary>
            /// The this() call first zero-initializes the whole struct, which lets the constructor
            /// assign both auto-properties.
            /// </summary>
            public ValueData(string value, string symbol)
                : this()
            {
                Value = value;
                Symbol = symbol;
            }

            /// <summary>
            /// Symbol is set to an empty string so that a unit cell for a unitless value prints
            /// blank text rather than receiving null.
            /// </summary>
            public ValueData(string value)
                : this()
            {
                Value = value;
                Symbol = string.Empty;
            }
            #endregion Construction
        }
        #endregion Private Structures

        #region Private Enumerations

        /// <summary>
        /// The declaration order gives OFF=0, VoS=1, Velocity=2 and QLine=3, the same codes
        /// GetOutputParameters casts FreqOutSelect to. A code outside 0–3 prints as its plain
        /// number, because enum ToString falls back to the numeric value when no member matches.
        /// </summary>
        private enum FreqOutMode
        {
            OFF,
            VoS,
            Velocity,
            QLine
        }

        /// <summary>
        /// The numbers 1–3 match the values of the FreqOutMode members with the same names.
        /// </summary>
        private enum FreqOutModeUnit
        {
            VoS = 1,
            Velocity = 2,
            QLine = 3,
        }

        /// <summary>
        /// Selects which limit set CheckAGCLevel applies. Each member corresponds to one of the
        /// level-ratio tables on the fourth report page.
        /// </summary>
        private enum EAGCLevel
        {
            AxialLevel=0,
            SwirlLevel,
            ElevatedLevel,
            LimitLevel,
            LevelMismatch,
        }

        #endregion Private Enumerations

        #region Private Data

        /// <summary>
        /// A4 size, used for every document UpdateReport creates.
        /// </summary>
        readonly Rectangle mPdfPageSize;
        /// <summary>
        /// Regular and bold Helvetica with Cp1252 encoding. They are created once in the
        /// constructor and shared by every Font that GetParagraph builds.
        /// </summary>
        readonly BaseFont mBaseFont;
        readonly BaseFont mBaseFontBold;
        /// <summary>
        /// The initial empty document and stream are placeholders. UpdateReport replaces both on
        /// each rebuild, and DoSave reads whichever stream the latest rebuild filled.
        /// </summary>
        Document mPdfDoc = new Document();
        MemoryStream mPdfStream = new MemoryStream();
        /// <summary>
        /// Status colours: red for alarm, green for pass and orange for warning. They are used by
        /// GetColor and by the inline status cells of the test tables.
        /// </summary>
        private readonly BaseColor red = new BaseColor(205, 0, 0);
        private readonly BaseColor green = new BaseColor(0, 100, 0);
        private readonly BaseColor orange = new BaseColor(255, 127, 0);
        #endregion Private Data

        #region Commands
        /// <summary>
        /// Assigned to each viewer UpdateReport creates, so the viewer's own save action runs
        /// DoSave.
        /// </summary>
        private readonly ViewModelCommand SaveCommand; 
        #endregion Commands

        #region Private Data

        /// <summary>
        /// Replaced by a fresh viewer on every rebuild, never reused.
        /// </summary>
        private C1PdfViewer PdfReport;
        /// <summary>
        /// Binds the current mPdfDoc to the current mPdfStream; recreated on every rebuild.
        /// </summary>
        private PdfWriter mPdfWriter;
        /// <summary>
        /// Source of every value printed in the report. It is set only in OnDataContextChanged,
        /// immediately before UpdateReport runs.
        /// </summary>
        private Melmeno.ViewModels.DeviceData.MeterHealthCheck mHealthCheckResult;
        /// <summary>
        /// Turns resource keys into display text. It comes from the health check, so the report
        /// follows that object's language.
        /// </summary>
        private LanguageManager mLangMan;
        #endregion Private Data
        #region Construction

        public VReport()
        {
            SaveCommand = new ViewModelCommand(DoSave); 
            InitializeComponent();

            mPdfPageSize = PageSize.A4;
            // The third argument is the embed flag, set for both fonts.
            mBaseFont = BaseFont.CreateFont("Helvetica", "Cp1252", true);
            mBaseFontBold = BaseFont.CreateFont("Helvetica-Bold", "Cp1252", true);
            // The container is emptied so that no viewer appears until a health check arrives and
            // UpdateReport adds one.
            PDFContainer.Children.Clear();
        }
        #endregion Construction

        #region Data Context Setting
        protected override void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            base.OnDataContextChanged(sender, e);
            // The exact type comparison means null, any other object, and even a subclass of
            // MeterHealthCheck all leave the current report and viewer unchanged.
            if (e.NewValue == null || e.NewValue.GetType() != typeof(MeterHealthCheck))
                return;

            mHealthCheckResult = e.NewValue as MeterHealthCheck;
            if (mHealthCheckResult != null)
            {
                mLangMan = mHealthCheckResult.LangMan;
                // Every accepted data context change rebuilds the entire PDF and replaces the
                // viewer.
                UpdateReport();
            }
        }
        #endregion Data Context Setting
        #region Private Methods

        // Save command of the PDF viewer
        private void DoSave(object parameter)
        {
            // The try block covers the whole save sequence, so a failure at any step skips the
            // remaining steps.
            try
            {
                // Nothing can be saved before the first health check has arrived and built a
                // report.
                if (mHealthCheckResult == null)
                    return;
                // "NoID" stands in for the meter's ID when IdString is null, so the file name is
                // never built from null.
                string meterIdPart = "NoID";
                if (mHealthCheckResult.MeterInformation.IdString != null)
                    meterIdPart = mHealthCheckResult.MeterInformation.IdString;
                // Each character the file system forbids in names is replaced by an underscore,
                // one character at a time. For example, an ID of "A/B" becomes "A_B".
                meterIdPart = System.IO.Path.GetInvalidFileNameChars().Aggregate(meterIdPart, (current, c) => current.Replace(c.ToString(), "_"));
                // The default name is "Uni_", the meter ID, then the report start hour and minute
                // padded to two digits, then the date. For example, hour 9 and minute 5 give
                // "Uni_X_09h05m_" before the date part is appended.
                String defaultFileName = "Uni_" + meterIdPart + "_" +
                                         mHealthCheckResult.ReportStartDate.Hour.ToString("00") + "h" +
                                         mHealthCheckResult.ReportStartDate.Minute.ToString("00") + "m_";
                String datePart = string.Empty;
                // Metric settings order the date as day, month, year; any other unit setting
                // orders it as month, day, year. Day and month are padded to two digits and the
                // year to four.
                if (mHealthCheckResult.AppliedSetting.Unit == EMeasurementUnits.Metric)
                {
                    datePart = mHealthCheckResult.ReportStartDate.Day.ToString("00") +
                                   mHealthCheckResult.ReportStartDate.Month.ToString("00") +
                                   mHealthCheckResult.ReportStartDate.Year.ToString("0000");
                }
                else
                {
                    datePart = mHealthCheckResult.ReportStartDate.Month.ToString("00") +
                                   mHealthCheckResult.ReportStartDate.Day.ToString("00") +
                                   mHealthCheckResult.ReportStartDate.Year.ToString("0000");
                }
                defaultFileName += datePart;
                // The application's folder under the user's Documents folder is created when it is
                // missing, even if a remembered location is used below.
                string folderLocation = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                if (!Directory.Exists(folderLocation + "\\Midafen\\Melmeno"))
                {
                    Directory.CreateDirectory(folderLocation + "\\Midafen\\Melmeno");
                }
                folderLocation += "\\Midafen\\Melmeno";
                if (folderLocation == string.Empty)
                    folderLocation = Environment.SpecialFolder.MyDocuments.ToString();
                // A remembered folder from an earlier save takes precedence when it still exists;
                // otherwise the dialog opens in the Documents subfolder.
                if (Directory.Exists(ViewsSettings.Default.ReportLastLocation))
                {
                    folderLocation = ViewsSettings.Default.ReportLastLocation;
                }

                // Save PDF
                var saveFileName = ViewService.Instance.SaveFile(folderLocation, defaultFileName,
                                                                 Constants.FilesInfo.ReportPDFFileExtension,
                                                                 Constants.FilesInfo.ReportPDFFileFilter);
                // A null or empty result means the dialog was cancelled; nothing is written and
                // the remembered location stays unchanged.
                if (string.IsNullOrEmpty(saveFileName))
                    return;

                // Save the PDF bytes UpdateReport built in memory
                File.WriteAllBytes(saveFileName, mPdfStream.ToArray());

                // Save Directory to setting
                folderLocation = Path.GetDirectoryName(saveFileName);
                // Only the chosen directory is remembered, not the file name, so the next save
                // dialog opens in the same place.
                ViewsSettings.Default.ReportLastLocation = folderLocation;
                ViewsSettings.Default.Save();

                // Save CSV
                string ext = Path.GetExtension(saveFileName);
                // The CSV takes the PDF's path with its extension swapped. For example,
                // "report.pdf" becomes "report" plus the CSV extension. Path.GetExtension returns
                // an empty string for a name with no extension, and the Substring then keeps the
                // whole name.
                string csvFileName = saveFileName;
                if (ext != null)
                    csvFileName = saveFileName.Substring(0, saveFileName.Length - ext.Length);
                csvFileName += Constants.FilesInfo.ReportCSVFileExtension;
                // The boolean from SaveReport only selects which message is shown; the PDF has
                // already been written at this point.
                bool csvSaved = mHealthCheckResult.SaveReport(csvFileName);
                ViewService.Instance.ShowMessage(
                    csvSaved ? ("MelmeNo healthcheck report and data saved successfully.") : ("There is error while saving data. Please try again."),
                    "Melmeno",
                    MessageButton.OK, MessageIcon.Information);
                // The saved flag is set once the PDF is written, whatever the CSV result was.
                ViewModels.VMMain.ReportSaved = true;
            }
            catch (Exception ex)
            {
                // Failures anywhere in the save end here; they are written to the log and shown.
                Logger.WriteException(ex);
                ViewService.Instance.ShowMessage("There is error while saving data. Please try again.", "Melmeno",
                    MessageButton.OK, MessageIcon.Error);
            }
        }


        // Update Report  
        private void UpdateReport()
        {
            // Without a health check there is nothing to build, and any viewer already shown stays
            // in place.
            if (mHealthCheckResult == null)
                return;
            // A new document on every rebuild: A4 with left and right margins of 56 points, a top
            // margin of 100 points and a bottom margin of 42 points.
            mPdfDoc = new Document(mPdfPageSize, 56, 56, 100, 42);
            mPdfStream = new MemoryStream();
            mPdfWriter = PdfWriter.GetInstance(mPdfDoc, mPdfStream);
            // A new page event handler is created for each document and receives the same health
            // check and language manager as the section builders.
            mPdfWriter.PageEvent = new PdfPageEventHandler(mHealthCheckResult, mLangMan);
            // With CloseStream off, mPdfDoc.Close below leaves mPdfStream open. That allows
            // Position to be reset and lets the viewer and DoSave read the bytes afterwards.
            mPdfWriter.CloseStream = false;
            // The document must be opened before content is added. The Author entry combines a
            // product name with the running assembly's version.
            mPdfDoc.Open();
            mPdfDoc.AddAuthor("Melmeno.NET " + Assembly.GetExecutingAssembly().GetName().Version);
            mPdfDoc.AddCreationDate();
            mPdfDoc.AddCreator("Midafen Garnodor");

            // Report Main Heading
            mPdfDoc.Add(GetParagraph("LblHeadingReport", mLangMan, 16, true));

            // Instrument Identification
            mPdfDoc.Add(GetParagraph("LblMeterIdentification", mLangMan, 12, true, 10));
            mPdfDoc.Add(GetMeterIdentification());

            // Software Information
            mPdfDoc.Add(GetParagraph("LblSwInfo", mLangMan, 12, true, 10));
            mPdfDoc.Add(GetSoftwareInfo());

            mPdfDoc.Add(GetParagraph("LblMeterPara", mLangMan, 12, true, 10));
            mPdfDoc.Add(GetMeterParameters());

            // Spool Piece Parameters
            mPdfDoc.Add(GetParagraph("LblSpoolPiecePara", mLangMan, 12, true, 10));
            mPdfDoc.Add(GetSpoolpieceParameters());

            // VModule Parameters
            mPdfDoc.Add(GetParagraph("LblVModulePara", mLangMan, 12, true, 10));
            mPdfDoc.Add(GetVModuleParameters());

            // Output Parameters
            mPdfDoc.Add(GetParagraph("LblOutputParameters", mLangMan, 12, true, 10));
            mPdfDoc.Add(GetOutputParameters());
            // Each page break is followed by a paragraph holding one space. The first heading
            // after each break uses a smaller spacing of 5.
            mPdfDoc.Add(Chunk.Nextpage);
            mPdfDoc.Add(new Paragraph(" "));

            // Profile Factor Correction
            mPdfDoc.Add(GetParagraph("LblProfileCorrection", mLangMan, 12, true, 5));
            mPdfDoc.Add(GetProfileCorrection());

            // Adjust Factor Parameters
            mPdfDoc.Add(GetParagraph("LblAdjustFactor", mLangMan, 12, true, 10));
            mPdfDoc.Add(GetAdjustFactorParameters());

            // Substitution Parameters
            mPdfDoc.Add(GetParagraph("LblSubstParameters", mLangMan, 12, true, 10));
            mPdfDoc.Add(GetSubstitutionParameters());

            // Calibration Parameters
            mPdfDoc.Add(GetParagraph("LblCalibrationParameters", mLangMan, 12, true, 10));
            mPdfDoc.Add(GetCalibrationParameters());

            // Low Pass Filter
            mPdfDoc.Add(GetParagraph("LblLowPassFilter", mLangMan, 12, true, 10));
            mPdfDoc.Add(GetLowPassFilter());

            // Low Flow Cut-Off
            mPdfDoc.Add(GetParagraph("LblLowFlowCutOff", mLangMan, 12, true, 10));
            mPdfDoc.Add(GetLowFlowCutOff());
            mPdfDoc.Add(Chunk.Nextpage);
            mPdfDoc.Add(new Paragraph(" "));
            // Performance test
            mPdfDoc.Add(GetParagraph("LblPerformance", mLangMan, 12, true, 5));
            mPdfDoc.Add(GetPerformanceTest());

            // VOS
            mPdfDoc.Add(GetParagraph("LblVOS", mLangMan, 12, true, 10));
            mPdfDoc.Add(GetVOSTest());

            // VOG
            mPdfDoc.Add(GetParagraph("LblVOG", mLangMan, 12, true, 10));
            mPdfDoc.Add(GetVOGTest());

            // Profile Factor
            mPdfDoc.Add(GetParagraph("LblProfileFactor", mLangMan, 12, true, 10));
            mPdfDoc.Add(GetProfileFactor());

            // Swirl Angle
            mPdfDoc.Add(GetParagraph("LblSwirlAngle", mLangMan, 12, true, 10));
            mPdfDoc.Add(GetSwirlAngle());

            // Asymmetry
            mPdfDoc.Add(GetParagraph("LblAsymmetry", mLangMan, 12, true, 10));
            mPdfDoc.Add(GetAsymmetry());
            mPdfDoc.Add(Chunk.Nextpage);
            mPdfDoc.Add(new Paragraph(" "));

            // Axial Path Level Ratio
            mPdfDoc.Add(GetParagraph("LblAxialPathLevelRatio", mLangMan, 12, true, 5));
            mPdfDoc.Add(GetAxialPathLevelRatio());

            // Swirl Path Level Ratio
            mPdfDoc.Add(GetParagraph("LblSwirlPathLevelRatio", mLangMan, 12, true, 8));
            mPdfDoc.Add(GetSwirlPathLevelRatio());

            // Elevated Level Ratio
            mPdfDoc.Add(GetParagraph("LblElevatedLevel", mLangMan, 12, true, 8));
            mPdfDoc.Add(GetElevatedLevelRatio());

            mPdfDoc.Add(GetParagraph("LblLimitLevelRatio", mLangMan, 12, true, 8));
            mPdfDoc.Add(GetLimitLevelRatio());

            // Level A vs B Mismatch
            mPdfDoc.Add(GetParagraph("LblLevelAvsBMismatch", mLangMan, 12, true, 8));
            mPdfDoc.Add(GetLevelAvsBMismatch());

            // Page break
            mPdfDoc.Add(Chunk.Nextpage);
            mPdfDoc.Add(new Paragraph(" "));

            // Path Performance, Path Signals, VOS Fingerprint / AGA Correction graphs images
            mPdfDoc.Add(GetDiagGraphImages());

            // Page break
            mPdfDoc.Add(Chunk.Nextpage);
            mPdfDoc.Add(new Paragraph(" "));

            // Turbulence, VOS and VOG graph images
            mPdfDoc.Add(GetTurbulenceVosVogImages());

            // Page break
            mPdfDoc.Add(Chunk.Nextpage);
            mPdfDoc.Add(new Paragraph(" "));

            // Gas Composition
            mPdfDoc.Add(GetParagraph("LblGasComposition", mLangMan, 12, true, 5));
            mPdfDoc.Add(GetGasCompositions());

            // Process Conditions
            mPdfDoc.Add(GetParagraph("LblProcessCond", mLangMan, 12, true, 5));
            mPdfDoc.Add(GetProcessConditions());

            // Base Conditions
            mPdfDoc.Add(GetParagraph("LblBaseConditions", mLangMan, 12, true, 5));
            mPdfDoc.Add(GetBaseConditions());

            // AGA 10 Conditions
            mPdfDoc.Add(GetParagraph("LblAGA10", mLangMan, 12, true, 5));
            mPdfDoc.Add(GetAGA10());

            // AGA 8 Conditions
            mPdfDoc.Add(GetParagraph("LblAGA8", mLangMan, 12, true, 5));
            mPdfDoc.Add(GetAGA8());

            // Dynamic Viscosity
            mPdfDoc.Add(GetParagraph("LabelViscosity", mLangMan, 12, true, 5));
            mPdfDoc.Add(GetViscosity());

            // Notes
            mPdfDoc.Add(GetParagraph("LblNotes", mLangMan, 12, true, 5));
            mPdfDoc.Add(GetNotes());

            // Close completes the PDF in the stream. The position is then rewound so LoadDocument
            // reads from the first byte.
            mPdfDoc.Close();
            mPdfStream.Position = 0;

            // A new viewer is created on every rebuild, and the Clear call below removes the
            // previous one from the container.
            PdfReport = new C1PdfViewer();
            PdfReport.SaveCommand = SaveCommand;
            PdfReport.LoadDocument(mPdfStream);
            PDFContainer.Children.Clear();
            PDFContainer.Children.Add(PdfReport);
        }

        /// <summary>
        /// Builds a two-column grid in which a row of two graph images is followed by a row with
        /// their two captions. Ten graphs give five image rows and five caption rows. Each graph is
        /// rendered at 400×200 pixels and scaled to 55%, which places it at 220×110 points.
        /// </summary>
        private PdfPTable GetDiagGraphImages()
        {
            PdfPTable table = CreateTable(2, 50);
            table.SpacingBefore = 10;
            // Path Performance 
            GraphPathPerformance pathPerformance = new GraphPathPerformance(mHealthCheckResult) { Height = 200, Width = 400 };

            // VOS Fingerprint
            GraphVOSFingerprint graphVosFingerPrint = new GraphVOSFingerprint(mHealthCheckResult) { Height = 200, Width = 400 };

            // Path Velocity Ratio
            GraphPathVelRatio graphVelRatio = new GraphPathVelRatio(mHealthCheckResult) { Height = 200, Width = 400 };

            // Path AGC Ratio
            GraphPathAGCRatio graphAGCRatio = new GraphPathAGCRatio(mHealthCheckResult) { Height = 200, Width = 400 };

            // AGC Ratio Swirl / Axial
            GraphAGCRatioSwirlAxial graphAgcRatioSwAx = new GraphAGCRatioSwirlAxial(mHealthCheckResult) { Height = 200, Width = 400 };

            // VOS Vs Ratio AGA10
            GraphVOSRatioToAGA10 graphVosRatioToAga10 = new GraphVOSRatioToAGA10(mHealthCheckResult) { Height = 200, Width = 400 };

            // Profile Factor Axial / Swirl
            GraphProfileFactor graphProfileFactorAxSw = new GraphProfileFactor(mHealthCheckResult, "Axial") { Height = 200, Width = 400 };

            // Profile Factor Swirl / Axial
            GraphProfileFactor graphProfileFactorSwAx = new GraphProfileFactor(mHealthCheckResult, "Swirl") { Height = 200, Width = 400 };

            // Asymmetry
            GraphAsymmetry graphAsym = new GraphAsymmetry(mHealthCheckResult) { Height = 200, Width = 400 };

            // Swirl Angle
            GraphSwirlAngle graphSwAngle = new GraphSwirlAngle(mHealthCheckResult) { Height = 200, Width = 400 };

            // The same graph class is built twice with different arguments. For each copy, one of
            // its two options is checked and both option controls are collapsed, so each picture
            // shows a single view with no toggles visible.
            graphProfileFactorAxSw.AxSw.IsChecked = true;
            graphProfileFactorAxSw.AxSw.Visibility = Visibility.Collapsed;
            graphProfileFactorAxSw.SwAx.Visibility = Visibility.Collapsed;

            graphProfileFactorSwAx.SwAx.IsChecked = true;
            graphProfileFactorSwAx.AxSw.Visibility = Visibility.Collapsed;
            graphProfileFactorSwAx.SwAx.Visibility = Visibility.Collapsed;
            // Path Performance
            table.AddCell(GetCellWithImage(pathPerformance, 200, 400, 55));


            // VOS Fingerprint / AGA correction
            table.AddCell(GetCellWithImage(graphVosFingerPrint, 200, 400, 55));
            // Captions are bold, 10 points and centred; an alignment of 1 is Element.ALIGN_CENTER
            // in iTextSharp.
            table.AddCell(CreateCell("GraphHeadPathPerformance", true, mLangMan, null, 1, 10));
            table.AddCell(CreateCell("GraphHeadVOSFingerprint", true, mLangMan, null, 1, 10));

            // Path Velocity Ratio
            table.AddCell(GetCellWithImage(graphVelRatio, 200, 400, 55));

            // Path AGC Ratio
            table.AddCell(GetCellWithImage(graphAGCRatio, 200, 400, 55));
            table.AddCell(CreateCell("GraphHeadPathVelRatio", true, mLangMan, null, 1, 10));
            table.AddCell(CreateCell("GraphHeadPathAGCRatio", true, mLangMan, null, 1, 10));

            // AGC Ratio Swirl / Axial
            table.AddCell(GetCellWithImage(graphAgcRatioSwAx, 200, 400, 55));

            // VOS Ratio to AGA 10
            table.AddCell(GetCellWithImage(graphVosRatioToAga10, 200, 400, 55));
            table.AddCell(CreateCell("GraphHeadAGCRatio", true, mLangMan, null, 1, 10));
            table.AddCell(CreateCell("GraphHeadVOSRatioToAGA10", true, mLangMan, null, 1, 10));

            // Profile Factor Ax Sw
            table.AddCell(GetCellWithImage(graphProfileFactorAxSw, 200, 400, 55));

            // Profile Factor Sw Ax
            table.AddCell(GetCellWithImage(graphProfileFactorSwAx, 200, 400, 55));
            table.AddCell(CreateCell("GraphHeadProfileFactorAxSw", true, mLangMan, null, 1, 10));
            table.AddCell(CreateCell("GraphHeadProfileFactorSwAx", true, mLangMan, null, 1, 10));

            // Asymmetry
            table.AddCell(GetCellWithImage(graphAsym, 200, 400, 55));

            // Swirl Angle
            table.AddCell(GetCellWithImage(graphSwAngle, 200, 400, 55));
            table.AddCell(CreateCell("GraphHeadAsymmetry", true, mLangMan, null, 1, 10));
            table.AddCell(CreateCell("GraphHeadSwAngle", true, mLangMan, null, 1, 10));

            return table;
        }

        /// <summary>
        /// One full-width column. Each graph is 500×220 pixels scaled to 85%, giving 425×187
        /// points, which fits the 483 points between the A4 margins (595−56−56).
        /// </summary>
        private PdfPTable GetTurbulenceVosVogImages()
        {
            PdfPTable table = CreateTable(1,100);
            table.SpacingBefore = 10;
            // Turbulence
            GraphTurbulence graphTurbulence = new GraphTurbulence(mHealthCheckResult) { Height = 220, Width = 500 };

            // VOS
            GraphVOS graphVos = new GraphVOS(mHealthCheckResult) { Height = 220, Width = 500 };

            // VOG
            GraphVOG graphVog = new GraphVOG(mHealthCheckResult) { Height = 220, Width = 500 };
            

            // Turbulence
            table.AddCell(GetCellWithImage(graphTurbulence, 220, 500, 85));
            table.AddCell(CreateCell("GraphHeadTurbulence", true, mLangMan, null, 1, 10));
            // An empty cell adds a blank row between a caption and the next graph; no blank row
            // follows the last caption.
            table.AddCell(CreateCell(string.Empty));

            // VOS
            table.AddCell(GetCellWithImage(graphVos, 220, 500, 85));
            table.AddCell(CreateCell("GraphHeadVOS", true, mLangMan, null, 1, 10));
            table.AddCell(CreateCell(string.Empty));

            // VOG
            table.AddCell(GetCellWithImage(graphVog, 220, 500, 85));
            table.AddCell(CreateCell("GraphHeadVOG", true, mLangMan, null, 1, 10));
            return table;
        }
        /// <summary>
        /// Turns the element's bitmap bytes into an iText image, scales it by scalePercent, centres
        /// it and places it in a borderless cell. Every caller here passes a newly built graph
        /// control.
        /// </summary>
        private PdfPCell GetCellWithImage(UIElement element, int height, int width, float scalePercent = 85)
        {
            PdfPCell cell = new PdfPCell { BorderWidth = 0 };
            var img = Image.GetInstance(GetBitmap(element, height, width));
            img.ScalePercent(scalePercent);
            img.Alignment = Element.ALIGN_CENTER;
            cell.AddElement(img);
            return cell;
        }

        /// <summary>
        /// Label keys are translated and the values are printed as they are, in a 50/50 two-column
        /// table. That table is wrapped in a full-width one-column table whose SpacingBefore of 5
        /// separates it from the heading; most builders below end the same way.
        /// </summary>
        private PdfPTable GetMeterIdentification()
        {
            List<KeyValuePair<string, ValueData>> values = new List<KeyValuePair<string, ValueData>>
                    {
                         new KeyValuePair<string, ValueData>("LblInstrumentType", new ValueData(mHealthCheckResult.MeterInformation.MeterName))
                    ,    new KeyValuePair<string, ValueData>("LblMeterSrNo", new ValueData(mHealthCheckResult.MeterInformation.SerialNumber.ToString()))
                    ,    new KeyValuePair<string, ValueData>("LblMeterSwVer", new ValueData(mHealthCheckResult.MeterInformation.SoftwareVersion))
                    ,    new KeyValuePair<string, ValueData>("LblMeterIdStr", new ValueData(mHealthCheckResult.MeterInformation.IdString))
                    };


            PdfPTable table = CreateTable(2, 50);
            foreach (var value in values)
            {
                table.AddCell(CreateCell(value.Key, false, mLangMan, null, Element.ALIGN_LEFT, 9));
                table.AddCell(CreateCell(value.Value.Value));
            }

            PdfPTable tablePara = CreateTable(1, 100);
            tablePara.SpacingBefore = 5;
            tablePara.AddCell(table);
            return tablePara;
        }

        private PdfPTable GetSoftwareInfo()
        {
            List<KeyValuePair<string, ValueData>> values = new List<KeyValuePair<string, ValueData>>
                    {
                         new KeyValuePair<string, ValueData>("LblProtocol", new ValueData(mHealthCheckResult.MeterStatus.DeviceProtocol))
                    ,    new KeyValuePair<string, ValueData>("LblCommPort", new ValueData(mHealthCheckResult.MeterStatus.ComPort))
                    ,    new KeyValuePair<string, ValueData>("LblBaudRate", new ValueData(mHealthCheckResult.MeterStatus.BaudRate))
                    ,    new KeyValuePair<string, ValueData>("LblParity", new ValueData(mHealthCheckResult.MeterStatus.Parity))
                    ,    new KeyValuePair<string, ValueData>("LblPhone", new ValueData(string.Empty))
                    };

            PdfPTable table = CreateTable(2, 50);
            foreach (var value in values)
            {
                table.AddCell(CreateCell(value.Key, false, mLangMan, null, Element.ALIGN_LEFT, 9));
                table.AddCell(CreateCell(value.Value.Value));
                // The check runs on every row, so the device ID row is inserted directly below any
                // row whose value is exactly "ModbusMaster".
                if (value.Value.Value == "ModbusMaster")
                {
                    table.AddCell(CreateCell("LabelDeviceID", false, mLangMan, null, Element.ALIGN_LEFT, 9));
                    table.AddCell(CreateCell(mHealthCheckResult.AppliedSetting.DeviceId.ToString()));
                }
            }
            PdfPTable tablePara = CreateTable(1, 100);
            tablePara.SpacingBefore = 5;
            tablePara.AddCell(table);
            return tablePara;
        }

        private PdfPTable GetMeterParameters()
        {
            // The labels are built from already translated text plus a number, so their cells are
            // created without the language manager.
            string setupParameter = mLangMan.GetText("LblSetupPara");
            List<KeyValuePair<string, ValueData>> values =
                   new List<KeyValuePair<string, ValueData>>
                    {
                         new KeyValuePair<string, ValueData>(setupParameter + " 1", new ValueData("0x" + mHealthCheckResult.MeterInformation.Control.ToString("X4")))
                    ,    new KeyValuePair<string, ValueData>(setupParameter + " 2", new ValueData("0x" + mHealthCheckResult.MeterInformation.DetThreshold.ToString("X4")))
                    ,    new KeyValuePair<string, ValueData>(setupParameter + " 3", new ValueData("0x" + mHealthCheckResult.MeterInformation.DetCriterion.ToString("X4")))
                    ,    new KeyValuePair<string, ValueData>(setupParameter + " 4", new ValueData("0x" + mHealthCheckResult.MeterInformation.OptocouplerControl.ToString("X4")))
                    ,    new KeyValuePair<string, ValueData>(setupParameter + " 5", new ValueData("0x" + mHealthCheckResult.MeterInformation.ConfigCheckSum.ToString("X4")))
                    ,    new KeyValuePair<string, ValueData>(setupParameter + " 6", new ValueData("0x" + mHealthCheckResult.MeterInformation.MiscellaneousControl.ToString("X4")))
                    };


            // Four columns: CreateTable gives the first 25 and splits the remaining 75 evenly, so
            // each column is 25.
            PdfPTable table = CreateTable(4, 25);
            // Item i is placed beside item Count/2+i, so the six entries form the rows 1|4, 2|5
            // and 3|6.
            for (int i = 0; i < values.Count / 2; i++)
            {
                table.AddCell(CreateCell(values[i].Key));
                table.AddCell(CreateCell(values[i].Value.Value));
                table.AddCell(CreateCell(values[values.Count / 2 + i].Key));
                table.AddCell(CreateCell(values[values.Count / 2 + i].Value.Value));
            }
            PdfPTable tablePara = CreateTable(1, 100);
            tablePara.SpacingBefore = 5;
            tablePara.AddCell(table);
            return tablePara;
        }

        private PdfPTable GetSpoolpieceParameters()
        {
            List<KeyValuePair<string, ValueData>> values =
                   new List<KeyValuePair<string, ValueData>>
                    {
                         new KeyValuePair<string, ValueData>("LblSpoolPieceDia", new ValueData(mHealthCheckResult.MeterInformation.Diameter.ToString("F5"), mHealthCheckResult.Symbols.Length))
                    ,    new KeyValuePair<string, ValueData>("LblDensity", new ValueData(mHealthCheckResult.MeterInformation.Density.ToString("F3"), mHealthCheckResult.Symbols.Density))
                    ,    new KeyValuePair<string, ValueData>("LblDynamicViscosity", new ValueData(mHealthCheckResult.MeterInformation.Viscosity.ToString("0.0E+00"), mHealthCheckResult.Symbols.Viscosity))
                    };

            // SetWidths replaces the even widths from CreateTable. The values are relative, so on
            // a total of 100 they split the page 23/18/9 on each half.
            PdfPTable table = CreateTable(6, 25);
            float[] widths = new float[] { 23f, 18f, 9f, 23f, 18f, 9f };
            CreateTableColumns(table, widths);
            // These three rows fill only the left half; the right half of each row is padded with
            // three empty cells.
            foreach (var value in values)
            {
                table.AddCell(CreateCell(value.Key, false, mLangMan, null, Element.ALIGN_LEFT, 9));
                table.AddCell(CreateCell(value.Value.Value, false, null, null, Element.ALIGN_RIGHT, 9));
                table.AddCell(CreateCell(value.Value.Symbol));
                table.AddCell(CreateCell(string.Empty));
                table.AddCell(CreateCell(string.Empty));
                table.AddCell(CreateCell(string.Empty));
            }

            string pathLength = mLangMan.GetText("LblPathLength");
            // All path lengths are added first, then all path angles. With N paths the list holds
            // 2N entries, and pairing i with N+i puts the length and the angle of the same path on
            // one row. For example, four paths give four rows.
            values = new List<KeyValuePair<string, ValueData>>();
            for (int i = 0; i < mHealthCheckResult.MeterInformation.Paths.Count; i++)
            {
                values.Add(new KeyValuePair<string, ValueData>(pathLength + " " + mHealthCheckResult.MeterInformation.Paths[i].Name, new ValueData(mHealthCheckResult.MeterInformation.Paths[i].Length.ToString("F5"), mHealthCheckResult.Symbols.Length)));
            }
            string pathAngle = mLangMan.GetText("LblPathAngle");
            for (int i = 0; i < mHealthCheckResult.MeterInformation.Paths.Count; i++)
            {
                values.Add(new KeyValuePair<string, ValueData>(pathAngle + " " + mHealthCheckResult.MeterInformation.Paths[i].Name, new ValueData(mHealthCheckResult.MeterInformation.Paths[i].Angle.ToString("F2"), mHealthCheckResult.Symbols.Angle)));
            }
            for (int i = 0; i < values.Count / 2; i++)
            {
                table.AddCell(CreateCell(values[i].Key));
                table.AddCell(CreateCell(values[i].Value.Value, false, null, null, Element.ALIGN_RIGHT, 9));
                table.AddCell(CreateCell(values[i].Value.Symbol));
                table.AddCell(CreateCell(values[values.Count / 2 + i].Key));
                table.AddCell(CreateCell(values[values.Count / 2 + i].Value.Value, false, null, null, Element.ALIGN_RIGHT, 9));
                table.AddCell(CreateCell(values[values.Count / 2 + i].Value.Symbol));
            }
            PdfPTable tablePara = CreateTable(1, 100);
            tablePara.SpacingBefore = 5;
            tablePara.AddCell(table);
            return tablePara;
        }

        private PdfPTable GetVModuleParameters()
        {
            string timingConstant = mLangMan.GetText("LblTimingConstant");
            // There are eight entries, the last one blank. Count/2 = 4 rows then place the four
            // limits on the left and timing constants 1–3 plus the blank on the right.
            // TimingConstants must hold at least three values.
            List<KeyValuePair<string, ValueData>> values =
                   new List<KeyValuePair<string, ValueData>>
                    {
                         new KeyValuePair<string, ValueData>(mLangMan.GetText("LblLowerLimitSOS"), new ValueData(mHealthCheckResult.MeterInformation.VosLowLimit.ToString("F2"), mHealthCheckResult.Symbols.Velocity))
                    ,    new KeyValuePair<string, ValueData>(mLangMan.GetText("LblUpperLimitSOS"), new ValueData(mHealthCheckResult.MeterInformation.VosHighLimit.ToString("F2"), mHealthCheckResult.Symbols.Velocity))
                    ,    new KeyValuePair<string, ValueData>(mLangMan.GetText("LblLowerLimitVOS"), new ValueData(mHealthCheckResult.MeterInformation.GasVelocityLowLimit.ToString("F2"), mHealthCheckResult.Symbols.Velocity))
                    ,    new KeyValuePair<string, ValueData>(mLangMan.GetText("LblUpperLimitVOS"), new ValueData(mHealthCheckResult.MeterInformation.GasVelocityHighLimit.ToString("F2"), mHealthCheckResult.Symbols.Velocity))
                    ,    new KeyValuePair<string, ValueData>(timingConstant + " 1", new ValueData(mHealthCheckResult.MeterInformation.TimingConstants[0].ToString("F2")))
                    ,    new KeyValuePair<string, ValueData>(timingConstant + " 2", new ValueData(mHealthCheckResult.MeterInformation.TimingConstants[1].ToString("F2")))
                    ,    new KeyValuePair<string, ValueData>(timingConstant + " 3", new ValueData(mHealthCheckResult.MeterInformation.TimingConstants[2].ToString("F2")))
                    ,    new KeyValuePair<string, ValueData>(string.Empty, new ValueData(string.Empty))
                    };

            PdfPTable table = CreateTable(6, 25);
            float[] widths = new float[] { 26, 15, 9, 26, 15, 9 };
            CreateTableColumns(table, widths);
            for (int i = 0; i < values.Count / 2; i++)
            {
                table.AddCell(CreateCell(values[i].Key));
                table.AddCell(CreateCell(values[i].Value.Value, false, null, null, Element.ALIGN_RIGHT, 9));
                table.AddCell(CreateCell(values[i].Value.Symbol));
                table.AddCell(CreateCell(values[values.Count / 2 + i].Key));
                table.AddCell(CreateCell(values[values.Count / 2 + i].Value.Value, false, null, null, Element.ALIGN_RIGHT, 9));
                table.AddCell(CreateCell(values[values.Count / 2 + i].Value.Symbol));

            }

            values = new List<KeyValuePair<string, ValueData>>
                    {
                         new KeyValuePair<string, ValueData>("LblSampleRate", new ValueData(mHealthCheckResult.MeterInformation.SampleRateSet.ToString("F2")))
                    ,    new KeyValuePair<string, ValueData>("LblPulseLength", new ValueData(mHealthCheckResult.MeterInformation.PulseLength.ToString("F2")))
                    };
            // These two entries each take a full row: label, value, then four empty cells. Their
            // keys are resource keys, so the language manager is passed here.
            for (int i = 0; i < values.Count; i++)
            {
                table.AddCell(CreateCell(values[i].Key, false, mLangMan));
                table.AddCell(CreateCell(values[i].Value.Value, false, null, null, Element.ALIGN_RIGHT, 9));
                table.AddCell(CreateCell(string.Empty));
                table.AddCell(CreateCell(string.Empty));
                table.AddCell(CreateCell(string.Empty));
                table.AddCell(CreateCell(string.Empty));
            }

            var tablePara = CreateTable(1, 100);
            tablePara.SpacingBefore = 5;
            tablePara.AddCell(table);
            return tablePara;
        }

        private PdfPTable GetOutputParameters()
        {
            // The value range is printed with one decimal and the frequency range with none, for
            // example "0.0 - 30.0" and "0 - 1000".
            string frqOutRangeValue = (mHealthCheckResult.MeterInformation.FreqOutLowValue.ToString("F1") +
                                       " - " + mHealthCheckResult.MeterInformation.FreqOutHighValue.ToString("F1"));
            string frqOutputRange = (mHealthCheckResult.MeterInformation.FreqOutLowFreq.ToString("F0") + " - " +
                                      mHealthCheckResult.MeterInformation.FreqOutHighFreq.ToString("F0"));
            string meterFactor = mHealthCheckResult.MeterInformation.MeterFactorCalculated.ToString("F6") + " ";
            // This local Symbols, built from the unit setting, supplies the suffix for modes 1–3.
            // The QLine fallback and the other rows use mHealthCheckResult.Symbols instead.
            Symbols symbol = new Symbols(mHealthCheckResult.AppliedSetting.Unit);
            string frqOutMode = ((FreqOutMode)mHealthCheckResult.MeterInformation.FreqOutSelect).ToString();
            string unit = string.Empty;
            string symbolUnit = string.Empty;
            // The mode suffix depends on FreqOutSelect: 1 or 2 take the velocity symbol, 3 takes
            // the flow symbol, and for 0 it depends on FreqOutUnit.
            if (mHealthCheckResult.MeterInformation.FreqOutSelect == 2 ||
                mHealthCheckResult.MeterInformation.FreqOutSelect == 1)
                unit = " - " + symbol.Velocity;
            else if (mHealthCheckResult.MeterInformation.FreqOutSelect == 3)
                unit = " - " + symbol.Flow;
            else if(mHealthCheckResult.MeterInformation.FreqOutSelect == 0)
            {
                // With code 0, a unit of "CFH" or "CMH" in any letter case (compared via ToUpper)
                // is reported as QLine with the flow symbol. For example, "cmh" gives "QLine - "
                // followed by the flow symbol. A null unit or any other unit is reported as OFF
                // with no suffix.
                if (mHealthCheckResult.MeterInformation.FreqOutUnit != null)
                {
                    if (mHealthCheckResult.MeterInformation.FreqOutUnit.ToUpper() == "CFH" || mHealthCheckResult.MeterInformation.FreqOutUnit.ToUpper() == "CMH")
                    {
                        frqOutMode = FreqOutMode.QLine.ToString();
                        unit = " - " + mHealthCheckResult.Symbols.Flow;
                    }
                    else
                    {
                        frqOutMode = FreqOutMode.OFF.ToString();
                    }
                    
                }
                else
                {
                    frqOutMode = FreqOutMode.OFF.ToString();
                }
            }

            // The unit on the range row is chosen independently of FreqOutSelect. It is the flow
            // symbol when FreqOutUnit is null, "CFH" or "CMH", and the velocity symbol otherwise.
            if (mHealthCheckResult.MeterInformation.FreqOutUnit != null)
            {
                if (mHealthCheckResult.MeterInformation.FreqOutUnit.ToUpper() == "CFH" ||
                    mHealthCheckResult.MeterInformation.FreqOutUnit.ToUpper() == "CMH")
                {
                    symbolUnit = mHealthCheckResult.Symbols.Flow;
                }
                else
                {
                    symbolUnit =  mHealthCheckResult.Symbols.Velocity;
                }
            }
            else
            {
                symbolUnit = mHealthCheckResult.Symbols.Flow;
            }

            List<KeyValuePair<string, ValueData>> values =
                   new List<KeyValuePair<string, ValueData>>
                    {
                         new KeyValuePair<string, ValueData>("LblFrqOutputMode", new ValueData(frqOutMode + unit))
                    ,    new KeyValuePair<string, ValueData>("LblFrqOutputVoltageRange", new ValueData(frqOutRangeValue + " " + symbolUnit))
                    ,    new KeyValuePair<string, ValueData>("LblFrqRange", new ValueData(frqOutputRange))
                    ,    new KeyValuePair<string, ValueData>("LblMeterFactor", new ValueData(meterFactor + " " +mHealthCheckResult.Symbols.Pulse))
                    };


            PdfPTable table = CreateTable(2, 50);
            foreach (var value in values)
            {
                table.AddCell(CreateCell(value.Key, false, mLangMan, null, Element.ALIGN_LEFT, 9));
                table.AddCell(CreateCell(value.Value.Value));
            }
            var tablePara = CreateTable(1, 100);
            tablePara.SpacingBefore = 5;
            tablePara.AddCell(table);
            return tablePara;
        }

        /// <summary>
        /// Axial coefficients are added first, then swirl coefficients, into one list; item i is
        /// paired with item Count/2+i. With four of each, axial k sits beside swirl k, and the
        /// third and sixth columns stay blank.
        /// </summary>
        private PdfPTable GetProfileCorrection()
        {
            string axialPathCoeff = mLangMan.GetText("LblAxialPathCoeff");
            string swirlPathCoeff = mLangMan.GetText("LblSwirlPathCoeff");
            List<KeyValuePair<string, ValueData>> values = new List<KeyValuePair<string, ValueData>>();
            for (int i = 0; i < mHealthCheckResult.MeterInformation.AxialProfiles.Count; i++)
            {
                values.Add(new KeyValuePair<string, ValueData>(axialPathCoeff + " " + (i + 1), new ValueData(mHealthCheckResult.MeterInformation.AxialProfiles[i].ToString("F4"))));
            }
            for (int i = 0; i < mHealthCheckResult.MeterInformation.SwirlProfiles.Count; i++)
            {
                values.Add(new KeyValuePair<string, ValueData>(swirlPathCoeff + " " + (i + 1), new ValueData(mHealthCheckResult.MeterInformation.SwirlProfiles[i].ToString("F4"))));
            }
            PdfPTable table = CreateTable(6, 25);
            float[] widths = new float[] { 26, 15, 9, 26, 15, 9 };
            CreateTableColumns(table, widths);
            for (int i = 0; i < values.Count / 2; i++)
            {
                table.AddCell(CreateCell(values[i].Key));
                table.AddCell(CreateCell(values[i].Value.Value, false, null, null, Element.ALIGN_RIGHT, 9));
                table.AddCell(CreateCell(string.Empty));
                table.AddCell(CreateCell(values[values.Count / 2 + i].Key));
                table.AddCell(CreateCell(values[values.Count / 2 + i].Value.Value, false, null, null, Element.ALIGN_RIGHT, 9));
                table.AddCell(CreateCell(string.Empty));
            }
            var tablePara = CreateTable(1, 100);
            tablePara.SpacingBefore = 5;
            tablePara.AddCell(table);
            return tablePara;
        }

        private PdfPTable GetAdjustFactorParameters()
        {
            List<KeyValuePair<string, ValueData>> values =
                   new List<KeyValuePair<string, ValueData>>
                    {
                        new KeyValuePair<string, ValueData>("LblAdjustMode", new ValueData(mHealthCheckResult.MeterInformation.Adjust.ToString("F4")))
                    ,   new KeyValuePair<string, ValueData>("LblAdjustFactorFF", new ValueData((0).ToString("F4")))
                    ,   new KeyValuePair<string, ValueData>("LblAdjustFactorRR", new ValueData((0).ToString("F4")))
                    };

            PdfPTable table = CreateTable(6, 25);
            float[] widths = new float[] { 28, 13, 9, 28, 13, 9 };
            CreateTableColumns(table, widths);
            foreach (var value in values)
            {
                table.AddCell(CreateCell(value.Key, false, mLangMan, null, Element.ALIGN_LEFT, 9));
                table.AddCell(CreateCell(value.Value.Value, false, null, null, Element.ALIGN_RIGHT, 9));
                table.AddCell(CreateCell(value.Value.Symbol));
                table.AddCell(CreateCell(string.Empty));
                table.AddCell(CreateCell(string.Empty));
                table.AddCell(CreateCell(string.Empty));
            }
            string algoCoeffFF = mLangMan.GetText("LblAlgoCoeffFF");
            string algoCoeffRR = mLangMan.GetText("LblAlgoCoeffRR");
            values = new List<KeyValuePair<string, ValueData>>();
            // The coefficient labels are numbered 0–2, and the pairing loop puts FF i beside RR i
            // on the same row.
            for (int i = 0; i < 3; i++)
            {
                values.Add(new KeyValuePair<string, ValueData>(algoCoeffFF + " " + i, new ValueData((0).ToString("F4"))));
            }
            for (int i = 0; i < 3; i++)
            {
                values.Add(new KeyValuePair<string, ValueData>(algoCoeffRR + " " + i, new ValueData((0).ToString("F4"))));
            }

            for (int i = 0; i < values.Count / 2; i++)
            {
                table.AddCell(CreateCell(values[i].Key));
                table.AddCell(CreateCell(values[i].Value.Value, false, null, null, Element.ALIGN_RIGHT, 9));
                table.AddCell(CreateCell(values[i].Value.Symbol));
                table.AddCell(CreateCell(values[values.Count / 2 + i].Key));
                table.AddCell(CreateCell(values[values.Count / 2 + i].Value.Value, false, null, null, Element.ALIGN_RIGHT, 9));
                table.AddCell(CreateCell(values[values.Count / 2 + i].Value.Symbol));
            }

            var tablePara = CreateTable(1, 100);
            tablePara.SpacingBefore = 5;
            tablePara.AddCell(table);
            return tablePara;
        }

        private PdfPTable GetSubstitutionParameters()
        {
            string substMode = mLangMan.GetText("LblSubstMode");
            string substParameter =  mLangMan.GetText("LblSubstParameter");
            // The labels are translated text already, so their cells are created without the
            // language manager. SubstitutionParameters must hold at least three values.
            List<KeyValuePair<string, ValueData>> values =
                   new List<KeyValuePair<string, ValueData>>
                    {
                        new KeyValuePair<string, ValueData>(substMode, new ValueData(mHealthCheckResult.MeterInformation.SubstitutionMode.ToString("F4")))
                    ,   new KeyValuePair<string, ValueData>(substParameter + " 1", new ValueData(mHealthCheckResult.MeterInformation.SubstitutionParameters[0].ToString("F4")))
                    ,   new KeyValuePair<string, ValueData>(substParameter + " 2", new ValueData(mHealthCheckResult.MeterInformation.SubstitutionParameters[1].ToString("F4")))
                    ,   new KeyValuePair<string, ValueData>(substParameter + " 3", new ValueData(mHealthCheckResult.MeterInformation.SubstitutionParameters[2].ToString("F4")))
                    };

            PdfPTable table = CreateTable(2, 50);
            foreach (var value in values)
            {
                table.AddCell(CreateCell(value.Key));
                table.AddCell(CreateCell(value.Value.Value, false, null, null, Element.ALIGN_LEFT, 9));
            }

            var tablePara = CreateTable(1, 100);
            tablePara.SpacingBefore = 5;
            tablePara.AddCell(table);
            return tablePara;
        }

        private PdfPTable GetCalibrationParameters()
        {
            string coeffRow = mLangMan.GetText("LblCoeffRow");
            
            // Ten columns: a row label, a spacer, then four value and spacer pairs. SetWidths
            // replaces the even widths that CreateTable computes.
            PdfPTable table = CreateTable(10, 20);
            float[] widths = new float[] { 20, 5, 14, 5, 14, 5, 14, 5, 14, 5 };
            CreateTableColumns(table, widths);
            int rowNumber = 1;
            for (int i = 0; i < mHealthCheckResult.MeterInformation.Coefficients.Count; i++)
            {
                // A new row label is written at every index that is a multiple of four, and
                // rowNumber counts from 1. For example, eight coefficients give "row 1" with
                // indices 0–3 and "row 2" with indices 4–7.
                if (i == 0 || i % 4 == 0)
                {
                    table.AddCell(CreateCell(coeffRow + " " + rowNumber));
                    table.AddCell(CreateCell(string.Empty));
                    rowNumber++;
                }
                table.AddCell(CreateCell(mHealthCheckResult.MeterInformation.Coefficients[i].ToString("F4"), false, null, null, Element.ALIGN_RIGHT, 9));
                table.AddCell(CreateCell(string.Empty));
            }
            var tablePara = CreateTable(1, 100);
            tablePara.SpacingBefore = 5;
            tablePara.AddCell(table);
            return tablePara;
        }

        private PdfPTable GetLowPassFilter()
        {
            // This section always reports the filter as disabled with a time constant of "0"; no
            // meter value is read.
            string strDisabled = mLangMan.GetText("LblDisabled");
            string timeConstant = (0).ToString();
            List<KeyValuePair<string, ValueData>> values =
                 new List<KeyValuePair<string, ValueData>>
                    {
                        new KeyValuePair<string, ValueData>("LblFilterMode", new ValueData(strDisabled))
                    ,   new KeyValuePair<string, ValueData>("LblTimeConstant", new ValueData(timeConstant))
                    };

            PdfPTable table = CreateTable(2, 50);
            foreach (var value in values)
            {
                table.AddCell(CreateCell(value.Key, false, mLangMan, null, Element.ALIGN_LEFT, 9));
                table.AddCell(CreateCell(value.Value.Value));
            }

            var tablePara = CreateTable(1, 100);
            tablePara.SpacingBefore = 5;
            tablePara.AddCell(table);
            return tablePara;
        }

        private PdfPTable GetLowFlowCutOff()
        {
            // Only a LowCutMode of exactly 1 shows as enabled; any other value shows as disabled.
            string cutOffMode = mHealthCheckResult.MeterInformation.LowCutMode == 1
                                     ? mLangMan.GetText("LblEnabled")
                                     : mLangMan.GetText("LblDisabled");
            List<KeyValuePair<string, ValueData>> values =
                   new List<KeyValuePair<string, ValueData>>
                    {
                        new KeyValuePair<string, ValueData>("LblLowFlowCutOffMode", new ValueData(cutOffMode))
                    ,   new KeyValuePair<string, ValueData>("LblLowFlowCutOffThreshold", new ValueData(mHealthCheckResult.MeterInformation.Threshold.ToString("F4") + " " + mHealthCheckResult.Symbols.Velocity))
                    };

            PdfPTable table = CreateTable(2, 50);
            foreach (var value in values)
            {
                table.AddCell(CreateCell(value.Key, false, mLangMan, null, Element.ALIGN_LEFT, 9));
                table.AddCell(CreateCell(value.Value.Value));
            }

            var tablePara = CreateTable(1, 100);
            tablePara.SpacingBefore = 5;
            tablePara.AddCell(table);
            return tablePara;
        }

        private PdfPTable GetPerformanceTest()
        {
            // Five columns: name, limit, measured value, raw value and status. The header row is
            // shaded grey and its first cell is left empty.
            PdfPTable table = CreateTable(5);
            CreateTableColumns(table, new float[] { 40f, 15f, 15f, 15f, 15f });
            CreateTableHeader(table, new[] { string.Empty, "LblLimit", "LblMeasured", "LblValue", "LblStatus" }, mLangMan);

            table.AddCell(CreateCell(("LblNumberOfSample"), false, mLangMan));
            table.AddCell(CreateCell(string.Empty));
            // The average sample count is rounded to a whole number; the limit, value and status
            // cells of this row stay blank.
            table.AddCell(CreateCell((Math.Round(mHealthCheckResult.PathPerformanceTest.PathSampleRateAverage)).ToString()));
            table.AddCell(CreateCell(string.Empty));
            table.AddCell(CreateCell(string.Empty));
            double performanceLimit = Math.Round(mHealthCheckResult.AppliedSetting.PathPerformance, 2);
            foreach (var performance in mHealthCheckResult.PathPerformanceTest.PathPerformance)
            {
                // Math.Round rounds halves to even by default, so 79.5 becomes 80 and 80.5 also
                // becomes 80. The result is compared with the limit, which is rounded to two
                // decimals.
                double acquiredSamplesAverage = Math.Round(performance.AcquiredSamplesAverage);
                
                table.AddCell(CreateCell((mLangMan.GetText("LblPercentAcceptedPulses") + " " + performance.PathName)));
                table.AddCell(CreateCell((performanceLimit.ToString("F2") + " " + mHealthCheckResult.Symbols.Percent)));
                table.AddCell(CreateCell((acquiredSamplesAverage + " " + mHealthCheckResult.Symbols.Percent)));
                table.AddCell(CreateCell(string.Empty));
                // A path alarms only when its rounded average is strictly below the limit. For
                // example, a limit of 80.00 and an average of 79.6, which rounds to 80, give Pass.
                // The status text and its colour come from the same comparison.
                table.AddCell(CreateCell((acquiredSamplesAverage < performanceLimit
					? mLangMan.GetText("LblStatusAlarm")
					: mLangMan.GetText("LblStatusPass")), true, null,
					acquiredSamplesAverage < performanceLimit ? red : green));
            }
            var tablePara = CreateTable(1, 100);
            tablePara.SpacingBefore = 5;
            tablePara.AddCell(table);
            return tablePara;
        }

        private PdfPTable GetVOSTest()
        {

            PdfPTable table = CreateTable(5);
            CreateTableColumns(table, new float[] { 40f, 15f, 15f, 15f, 15f });
            CreateTableHeader(table, new[] { string.Empty, ("LblLimit"), ("LblMeasured"), ("LblValue"), ("LblStatus") }, mLangMan);

            table.AddCell(CreateCell(("LblVOS"),false, mLangMan));
            table.AddCell(CreateCell(string.Empty));
            table.AddCell(CreateCell(Math.Round(mHealthCheckResult.VOSTest.SpdOfSndAverage, 2) + " " + mHealthCheckResult.Symbols.Velocity));
            table.AddCell(CreateCell(string.Empty));
            table.AddCell(CreateCell(string.Empty));

            table.AddCell(CreateCell(("LblAGA10Calculated"), false, mLangMan));
            table.AddCell(CreateCell(string.Empty));
            table.AddCell(CreateCell(Math.Round(mHealthCheckResult.AppliedProcessConditions.AGA10VOS, 2) + " " + mHealthCheckResult.Symbols.Velocity));
            table.AddCell(CreateCell(string.Empty));
            table.AddCell(CreateCell(string.Empty));
            double vosLimitRatio = Math.Round(mHealthCheckResult.AppliedSetting.VOSFPRatioLimit, 2);
            // One row per path up to NumPaths; Paths and the footprint list must each hold at
            // least that many entries.
            for (int i = 0; i < mHealthCheckResult.MeterInformation.NumPaths; i++)
            {
                double vosFootPercentage = Math.Round(mHealthCheckResult.VOSFootprintTest.VOSFootprintTest[i].FootprintPercentage, 2);

                table.AddCell(CreateCell((mLangMan.GetText("LblDevVOSAvgTo") + " " + mHealthCheckResult.MeterInformation.Paths[i].Name)));
                table.AddCell(CreateCell(vosLimitRatio.ToString("F2") + " " +
                                                     mHealthCheckResult.Symbols.Percent));
                table.AddCell(CreateCell(vosFootPercentage + " " +
                                                     mHealthCheckResult.Symbols.Percent));
                table.AddCell(CreateCell(
                    mHealthCheckResult.VOSFootprintTest.VOSFootprintTest[i].FootprintMeasured.ToString("F5")));
                // The rounded footprint percentage is compared with the rounded limit, keeping its
                // sign, so only values above the limit alarm. For example, a limit of 0.20 and a
                // percentage of 0.204, which rounds to 0.2, give Pass.
                table.AddCell(CreateCell((vosFootPercentage > vosLimitRatio
					? mLangMan.GetText("LblStatusAlarm")
					: mLangMan.GetText("LblStatusPass")), true, null,
					vosFootPercentage > vosLimitRatio ? red : green));
            }
            // The AGA10 row compares the ratio as it is, unrounded, against the limit rounded to
            // two decimals.
            double vosAga10LimitRatio = Math.Round(mHealthCheckResult.AppliedSetting.VOSvsAGA10Limit, 2);
            table.AddCell(CreateCell(("LblDevVosAvgToAGA10"), false, mLangMan));
            table.AddCell(CreateCell(vosAga10LimitRatio.ToString("F2") + " " +
                                         mHealthCheckResult.Symbols.Percent));
            table.AddCell(CreateCell(mHealthCheckResult.VOSTest.VOSRatioMeasuredToAGA10.ToString("F2") + " " +
                                         mHealthCheckResult.Symbols.Percent));
            table.AddCell(CreateCell(mHealthCheckResult.VOSTest.VOSRatioMeasuredToAGA10Absolute.ToString("F5")));

            table.AddCell(CreateCell((mHealthCheckResult.VOSTest.VOSRatioMeasuredToAGA10 > vosAga10LimitRatio
				? mLangMan.GetText("LblStatusAlarm")
				: mLangMan.GetText("LblStatusPass")), true, null,
				mHealthCheckResult.VOSTest.VOSRatioMeasuredToAGA10 > vosAga10LimitRatio ? red : green));
            var tablePara = CreateTable(1, 100);
            tablePara.SpacingBefore = 5;
            tablePara.AddCell(table);
            return tablePara;
        }

        private PdfPTable GetVOGTest()
        {
            PdfPTable table = CreateTable(5);
            CreateTableColumns(table, new float[] { 40f, 15f, 15f, 15f, 15f });
            CreateTableHeader(table, new[] { string.Empty, ("LblLimit"), ("LblMeasured"), ("LblValue"), ("LblStatus") }, mLangMan);

            table.AddCell(CreateCell(("LblVOG"), false, mLangMan));
            table.AddCell(CreateCell(string.Empty));
            table.AddCell(CreateCell(Math.Round(mHealthCheckResult.VOGTest.GasVelAverage, 2) + " " + mHealthCheckResult.Symbols.Velocity));
            table.AddCell(CreateCell(string.Empty));
            table.AddCell(CreateCell(string.Empty));

            table.AddCell(CreateCell(("LblAxialVOGRatio"), false, mLangMan));
            table.AddCell(CreateCell(string.Empty));
            table.AddCell(CreateCell(mHealthCheckResult.AppliedSetting.AxialVOGRatioValue.ToString("F4")));
            table.AddCell(CreateCell(string.Empty));
            table.AddCell(CreateCell(string.Empty));

            table.AddCell(CreateCell(("LblSwirlVOGRatio1"), false, mLangMan));
            table.AddCell(CreateCell(string.Empty));
            table.AddCell(CreateCell(mHealthCheckResult.AppliedSetting.SwirlVOGRatioValue1.ToString("F4")));
            table.AddCell(CreateCell(string.Empty));
            table.AddCell(CreateCell(string.Empty));

            table.AddCell(CreateCell(("LblSwirlVOGRatio2"), false, mLangMan));
            table.AddCell(CreateCell(string.Empty));
            table.AddCell(CreateCell(mHealthCheckResult.AppliedSetting.SwirlVOGRatioValue2.ToString("F4")));
            table.AddCell(CreateCell(string.Empty));
            table.AddCell(CreateCell(string.Empty));
            
            // Starting value only; it is reassigned for every path before the comparison.
            double vogLimitRatio = mHealthCheckResult.AppliedSetting.AxialVOGRatioLimit;
            for (int i = 0; i < mHealthCheckResult.MeterInformation.NumPaths; i++)
            {
                double vogPercentage = Math.Round(mHealthCheckResult.VOGTest.VelocityOfGasTest[i].VOGPathToVOGAvgAveragePercentage, 2);
                table.AddCell(CreateCell((mLangMan.GetText("LblDevVOGAvgTo") + " " + mHealthCheckResult.MeterInformation.Paths[i].Name)));

                // Swirl paths use the swirl limit; axial paths and paths of any other type use the
                // axial limit, both for the printed cell and for the comparison.
                if (mHealthCheckResult.MeterInformation.Paths[i].PathType == EPathType.Axial)
                {
                    table.AddCell(CreateCell(mHealthCheckResult.AppliedSetting.AxialVOGRatioLimit.ToString("F2") + " " +
                                                             mHealthCheckResult.Symbols.Percent));
                    vogLimitRatio = mHealthCheckResult.AppliedSetting.AxialVOGRatioLimit;
                }
                else if (mHealthCheckResult.MeterInformation.Paths[i].PathType == EPathType.Swirl)
                {
                    table.AddCell(CreateCell(mHealthCheckResult.AppliedSetting.SwirlVOGRatioLimit.ToString("F2") + " " +
                                                             mHealthCheckResult.Symbols.Percent));
                    vogLimitRatio = mHealthCheckResult.AppliedSetting.SwirlVOGRatioLimit;
                }
                else
                {
                    table.AddCell(CreateCell(mHealthCheckResult.AppliedSetting.AxialVOGRatioLimit.ToString("F2") + " " +
                                                             mHealthCheckResult.Symbols.Percent));
                    vogLimitRatio = mHealthCheckResult.AppliedSetting.AxialVOGRatioLimit;
                }
                table.AddCell(CreateCell(vogPercentage + " " +
                                                         mHealthCheckResult.Symbols.Percent));
                // The value column reads PathVOGRatioTest while the percentage comes from VOGTest.
                // Both are indexed by path position.
                table.AddCell(CreateCell(
                    mHealthCheckResult.PathVOGRatioTest.VOGRatioTest[i].VOGPathToVOGAvgAverage.ToString("F5")));


                // The absolute percentage is compared with the limit. For example, a limit of 1.5
                // and a percentage of −1.62 give 1.62 > 1.5, which is an Alarm.
                table.AddCell(CreateCell((Math.Abs(vogPercentage) > vogLimitRatio
					? mLangMan.GetText("LblStatusAlarm")
					: mLangMan.GetText("LblStatusPass")), true, null,
					Math.Abs(vogPercentage) > vogLimitRatio ? red : green));
            }

            var tablePara = CreateTable(1, 100);
            tablePara.SpacingBefore = 5;
            tablePara.AddCell(table);
            return tablePara;
        }

        private PdfPTable GetProfileFactor()
        {
            PdfPTable table = CreateTable(5);
            CreateTableColumns(table, new float[] { 40f, 15f, 15f, 15f, 15f });
            CreateTableHeader(table, new[] { string.Empty, ("LblLimit"), ("LblMeasured"), ("LblValue"), ("LblStatus") }, mLangMan);

            // Paths are looked up by meter type first. When that type yields neither swirl nor
            // axial paths, the swirl paths are derived from NumPaths with the second argument set
            // to true.
            int[] swirlPaths = UsCalculations.GetSwirlPaths(mHealthCheckResult.MeterInformation.MeterType, false);
            int[] axialPaths = UsCalculations.GetAxialPaths(mHealthCheckResult.MeterInformation.MeterType, false);
            // SPI Setup 3 Path Model
            if ((!(swirlPaths.Length > 0)) && (!(axialPaths.Length > 0)))
            {
                swirlPaths = UsCalculations.GetSwirlPaths(mHealthCheckResult.MeterInformation.NumPaths, true);
            }
            // At least two swirl paths are needed for the factor rows; otherwise the table holds a
            // single N/A row.
            if ((swirlPaths.Length >= 2))
            {
                table.AddCell(CreateCell(("LblProfileFactorValue"), false, mLangMan));
                table.AddCell(CreateCell(string.Empty));
                table.AddCell(CreateCell(mHealthCheckResult.AppliedSetting.ProfileFactorValue.ToString("F4")));
                table.AddCell(CreateCell(string.Empty));
                table.AddCell(CreateCell(string.Empty));

                var limitRatio = mHealthCheckResult.AppliedSetting.ProfileFactorLimit;
                // The displayed measurement is the absolute value of the rounded factor. For
                // example, −0.456 becomes 0.46, which is then compared with the unrounded limit.
                var measured = Math.Abs(Math.Round(mHealthCheckResult.ProfileFactorTest.ProfileFactorAxSw, 2));
                table.AddCell(CreateCell(("LblProfileFactorAxSW"), false, mLangMan));
                table.AddCell(CreateCell(limitRatio.ToString("F2") + " " + mHealthCheckResult.Symbols.Percent));
                table.AddCell(CreateCell(measured.ToString("F2") + " " + mHealthCheckResult.Symbols.Percent));
                table.AddCell(CreateCell(
                                       mHealthCheckResult.ProfileFactorTest.RatioVOGAxialToVOGSwirlAverage.ToString("F5")));
                table.AddCell(CreateCell((Math.Abs(measured) > limitRatio
					? mLangMan.GetText("LblStatusAlarm")
					: mLangMan.GetText("LblStatusPass")), true, null,
					Math.Abs(measured) > limitRatio ? red : green));


                measured = Math.Abs(Math.Round(mHealthCheckResult.ProfileFactorTest.ProfileFactorSwAx, 2));
                table.AddCell(CreateCell(("LblProfileFactorSwAx"), false, mLangMan));
                table.AddCell(CreateCell(limitRatio.ToString("F2") + " " + mHealthCheckResult.Symbols.Percent));
                table.AddCell(CreateCell(measured.ToString("F2") + " " + mHealthCheckResult.Symbols.Percent));
                table.AddCell(CreateCell(
                                       mHealthCheckResult.ProfileFactorTest.RatioVOGSwirlToVOGAxialAverage.ToString("F5")));
                table.AddCell(CreateCell((Math.Abs(measured) > limitRatio
					? mLangMan.GetText("LblStatusAlarm")
					: mLangMan.GetText("LblStatusPass")), true, null,
					Math.Abs(measured) > limitRatio ? red : green));

            }
            else
            {
                table.AddCell(CreateCell(("N/A")));
                table.AddCell(CreateCell(string.Empty));
                table.AddCell(CreateCell(("-")));
                table.AddCell(CreateCell(string.Empty));
                table.AddCell(CreateCell(string.Empty));
            }
            var tablePara = CreateTable(1, 100);
            tablePara.SpacingBefore = 5;
            tablePara.AddCell(table);
            return tablePara;
        }

        private PdfPTable GetSwirlAngle()
        {
            PdfPTable table = CreateTable(5);
            CreateTableColumns(table, new float[] { 40f, 15f, 15f, 15f, 15f });
            CreateTableHeader(table, new[] { string.Empty, ("LblLimit"), ("LblMeasured"), ("LblValue"), ("LblStatus") }, mLangMan);
            int[] swirlPaths = UsCalculations.GetSwirlPaths(mHealthCheckResult.MeterInformation.MeterType, false);
            int[] axialPaths = UsCalculations.GetAxialPaths(mHealthCheckResult.MeterInformation.MeterType, false);
            // SPI Setup 3 Path Model
            if (!(swirlPaths.Length > 0) && !(axialPaths.Length > 0) && mHealthCheckResult.MeterInformation.NumPaths > 0)
            {
                swirlPaths = UsCalculations.GetSwirlPaths(mHealthCheckResult.MeterInformation.NumPaths, true);
            }
            if ((swirlPaths.Length >= 2))
            {
                var limitRatio = mHealthCheckResult.AppliedSetting.SwirlAngleLimit;
                // The value is rounded but keeps its sign for display, so −3.2 prints as "-3.20",
                // while the comparison uses 3.2.
                var measured = Math.Round(mHealthCheckResult.SwirlAngleTest.SwirlAngleAverage, 2);
                
                table.AddCell(CreateCell(("LblSwirlAngle"), false, mLangMan));
                table.AddCell(CreateCell(limitRatio.ToString("F2") + " " + mHealthCheckResult.Symbols.Angle));
                table.AddCell(CreateCell(measured.ToString("F2") + " " + mHealthCheckResult.Symbols.Angle));
                table.AddCell(CreateCell(string.Empty));
                table.AddCell(CreateCell((Math.Abs(measured) > limitRatio
					? mLangMan.GetText("LblStatusAlarm")
					: mLangMan.GetText("LblStatusPass")), true, null,
					Math.Abs(measured) > limitRatio ? red : green));
            }
            else
            {
                table.AddCell(CreateCell(("N/A")));
                table.AddCell(CreateCell(string.Empty));
                table.AddCell(CreateCell(("-")));
                table.AddCell(CreateCell(string.Empty));
                table.AddCell(CreateCell(string.Empty));
            }
            var tablePara = CreateTable(1, 100);
            tablePara.SpacingBefore = 5;
            tablePara.AddCell(table);
            return tablePara;
        }

        private PdfPTable GetAsymmetry()
        {
            PdfPTable table = CreateTable(5);
            CreateTableColumns(table, new float[] { 40f, 15f, 15f, 15f, 15f });
            CreateTableHeader(table, new[] { string.Empty, ("LblLimit"), ("LblMeasured"), ("LblValue"), ("LblStatus") }, mLangMan);

            // Asymmetry needs at least two axial paths. When the meter type yields no paths, the
            // axial paths are derived from NumPaths.
            int[] axialPath = UsCalculations.GetAxialPaths(mHealthCheckResult.MeterInformation.MeterType, false);
            int[] swirlPath = UsCalculations.GetSwirlPaths(mHealthCheckResult.MeterInformation.MeterType, false);
            // only Multi chose the pairs same as "SPI Setup 3 Path Model"
            if ((!(swirlPath.Length > 0) && !(axialPath.Length > 0)))
            {
                axialPath = UsCalculations.GetAxialPaths(mHealthCheckResult.MeterInformation.NumPaths, true);
            }
            if ((axialPath.Length >= 2))
            {
                var limitRatio = mHealthCheckResult.AppliedSetting.AsymmetryLimit;
                var measured = Math.Round(mHealthCheckResult.AsymmetryTest.AsymmetryCalculated, 2);

                table.AddCell(CreateCell(("LblAsymmetry"), false, mLangMan));
                // The limit and measured cells carry no unit symbol.
                table.AddCell(CreateCell(limitRatio.ToString("F2")));
                table.AddCell(CreateCell(measured.ToString("F2")));
                table.AddCell(CreateCell(string.Empty));
                table.AddCell(CreateCell((Math.Abs(measured) > limitRatio
					? mLangMan.GetText("LblStatusAlarm")
					: mLangMan.GetText("LblStatusPass")), true, null,
					Math.Abs(measured) > limitRatio ? red : green));
            }
            else
            {
                table.AddCell(CreateCell(("N/A")));
                table.AddCell(CreateCell(string.Empty));
                table.AddCell(CreateCell(("-")));
                table.AddCell(CreateCell(string.Empty));
                table.AddCell(CreateCell(string.Empty));
            }
            var tablePara = CreateTable(1, 100);
            tablePara.SpacingBefore = 5;
            tablePara.AddCell(table);
            return tablePara;
        }

        /// <summary>
        /// Returns a resource key rather than display text. Callers pass the key to GetColor and to
        /// CreateCell together with the language manager, so these strings must match the cases in
        /// GetColor.
        /// </summary>
        private static string CheckAGCLevel(double value, EAGCLevel level)
        {
            string result = string.Empty;
            switch (level)
            {
                case EAGCLevel.AxialLevel:
                    result = "LblStatusPass";
                    // Banded checks: a value outside [Min, Max] is an alarm, a value inside that
                    // range but outside the warning band is a warning, and anything else passes.
                    // Values equal to a bound count as inside.
                    if ((value < Constants.Limits.AxialPathLevelRatioMin) || (value > Constants.Limits.AxialPathLevelRatioMax))
                    {
                        result = "LblStatusAlarm";
                    }
                    else if ((value < Constants.Limits.AxialPathLevelRatioWarningMin) || (value > Constants.Limits.AxialPathLevelRatioWarningMax))
                    {
                        result = "LblStatusWarning";
                    }
                    break;
                case EAGCLevel.SwirlLevel:
                    result = "LblStatusPass";
                    if ((value < Constants.Limits.SwirlPathLevelRatioMin) || (value > Constants.Limits.SwirlPathLevelRatioMax))
                    {
                        result = "LblStatusAlarm";
                    }
                    else if ((value < Constants.Limits.SwirlPathLevelRatioWarningMin) || (value > Constants.Limits.SwirlPathLevelRatioWarningMax))
                    {
                        result = "LblStatusWarning";
                    }
                    break;
                case EAGCLevel.LevelMismatch: // means the AGC Mismatch Ratio

                    result = "LblStatusPass";
                    if ((value < Constants.Limits.LevelAvsBMismatchMin) || (value > Constants.Limits.LevelAvsBMismatchMax))
                    {
                        result = "LblStatusAlarm";
                    }
                    else if ((value < Constants.Limits.LevelAvsBMismatchWarningMin) ||
                        (value > Constants.Limits.LevelAvsBMismatchWarningMax))
                    {
                        result = "LblStatusWarning";
                    }
                    break;
                // Only upper bounds apply here: above ElevatedLevelMax is an alarm, and above
                // ElevatedLevelWarning is a warning.
                case EAGCLevel.ElevatedLevel: // means the Elevated Level Ratio
                    result = "LblStatusPass";
                    if ((value > Constants.Limits.ElevatedLevelMax))
                    {
                        result = "LblStatusAlarm";
                    }
                    else if ((value >  Constants.Limits.ElevatedLevelWarning))
                    {
                        result = "LblStatusWarning";
                    }
                    break;
                case EAGCLevel.LimitLevel:
                    result = "LblStatusPass";
                    // Only lower bounds apply here: below the alarm limit is an alarm, from the
                    // alarm limit up to the warning limit inclusive is a warning, and above the
                    // warning limit passes.
                    if (value < Constants.Limits.LimitLevelRatioAlarm)
                    {
                        result = "LblStatusAlarm";
                    }
                    else if (value <= Constants.Limits.LimitLevelRatioWarning && value >= Constants.Limits.LimitLevelRatioAlarm)
                    {
                        result = "LblStatusWarning";
                    }
                    else
                    {
                        result = "LblStatusPass";
                    }
                    break;
            }
            // An enum value with no case returns an empty string, which GetColor turns into black.
            return result;
        }

        private PdfPTable GetAxialPathLevelRatio()
        {
            PdfPTable table = CreateTable(5);
            CreateTableColumns(table, new float[] { 40f, 15f, 15f, 15f, 15f });
            CreateTableHeader(table, new[] { string.Empty, ("LblMinimum"), ("LblMaximum"), ("LblMeasured"), ("LblStatus") }, mLangMan);

            //SPI PERMANI SETUP & SPI SETUP 3 PATH
            int[] axialPaths = UsCalculations.GetAxialPaths(mHealthCheckResult.MeterInformation.MeterType, false);
            int[] swirlPaths = UsCalculations.GetSwirlPaths(mHealthCheckResult.MeterInformation.MeterType, false);
            if ((!(swirlPaths.Length > 0) && !(axialPaths.Length > 0)))
            {
                axialPaths = UsCalculations.GetAxialPaths(mHealthCheckResult.MeterInformation.NumPaths, true);
            }

            // The count of ordered path pairs is n×(n−1). For example, three axial paths give 6.
            // Zero or one path gives 0 and the N/A row.
            int axialPathsCount = axialPaths.Length * (axialPaths.Length - 1);
            if (axialPathsCount > 0)
            {
                // Reads the last axialPathsCount entries of AGCRatioSwirlAxial, while the swirl
                // table reads the first entries. The list must hold at least that many entries.
                for (int i = mHealthCheckResult.PathAGCTest.AGCRatioSwirlAxial.Count - axialPathsCount; i < mHealthCheckResult.PathAGCTest.AGCRatioSwirlAxial.Count; i++)
                {
                   
                    table.AddCell(CreateCell(mHealthCheckResult.PathAGCTest.AGCRatioSwirlAxial[i].PathNames));
                    table.AddCell(CreateCell(Constants.Limits.AxialPathLevelRatioMin.ToString("F2")));
                    table.AddCell(CreateCell(Constants.Limits.AxialPathLevelRatioMax.ToString("F2")));
                    table.AddCell(
                        CreateCell(mHealthCheckResult.PathAGCTest.AGCRatioSwirlAxial[i].RatioValue.ToString("F2")));
                    string result = CheckAGCLevel(mHealthCheckResult.PathAGCTest.AGCRatioSwirlAxial[i].RatioValue, EAGCLevel.AxialLevel);

                    var color = GetColor(result);
                    table.AddCell(CreateCell(result, true, mLangMan, color));
                }
            }
            else
            {
                table.AddCell(CreateCell("N/A"));
                table.AddCell(CreateCell("-"));
                table.AddCell(CreateCell("-"));
                table.AddCell(CreateCell("-"));
                table.AddCell(CreateCell("-"));
            }
            var tablePara = CreateTable(1, 100);
            tablePara.SpacingBefore = 5;
            tablePara.AddCell(table);
            return tablePara;
        }

        private PdfPTable GetSwirlPathLevelRatio()
        {
            PdfPTable table = CreateTable(5);
            CreateTableColumns(table, new float[] { 40f, 15f, 15f, 15f, 15f });
            CreateTableHeader(table, new[] { string.Empty, ("LblMinimum"), ("LblMaximum"), ("LblMeasured"), ("LblStatus") }, mLangMan);

            int[] swirlPaths = UsCalculations.GetSwirlPaths(mHealthCheckResult.MeterInformation.MeterType, false);
            int[] axialPaths = UsCalculations.GetAxialPaths(mHealthCheckResult.MeterInformation.MeterType, false);
            // SPI Setup 3 Path Model
            if ((!(swirlPaths.Length > 0)) && (!(axialPaths.Length > 0)))
            {
                swirlPaths = UsCalculations.GetSwirlPaths(mHealthCheckResult.MeterInformation.NumPaths, true);
            }
            // For example, two swirl paths give 2×1 = 2 ratios, read from the start of the list.
            int swirlPathsCount = swirlPaths.Length * (swirlPaths.Length - 1);
            if (swirlPathsCount > 0)
            {
                for (int i = 0; i < swirlPathsCount; i++)
                {
                    table.AddCell(CreateCell(mHealthCheckResult.PathAGCTest.AGCRatioSwirlAxial[i].PathNames));
                    table.AddCell(CreateCell(Constants.Limits.SwirlPathLevelRatioMin.ToString("F2")));
                    table.AddCell(CreateCell(Constants.Limits.SwirlPathLevelRatioMax.ToString("F2")));
                    table.AddCell(
                        CreateCell(mHealthCheckResult.PathAGCTest.AGCRatioSwirlAxial[i].RatioValue.ToString("F2")));
                    string result = CheckAGCLevel(mHealthCheckResult.PathAGCTest.AGCRatioSwirlAxial[i].RatioValue, EAGCLevel.SwirlLevel);

                    var color = GetColor(result);
                    table.AddCell(CreateCell(result, true, mLangMan, color));
                }
            }
            else
            {
                table.AddCell(CreateCell("N/A"));
                table.AddCell(CreateCell("-"));
                table.AddCell(CreateCell("-"));
                table.AddCell(CreateCell("-"));
                table.AddCell(CreateCell("-"));
            }
            var tablePara = CreateTable(1, 100);
            tablePara.SpacingBefore = 5;
            tablePara.AddCell(table);
            return tablePara;
        }

        private PdfPTable GetElevatedLevelRatio()
        {
            PdfPTable table = CreateTable(5);
            CreateTableColumns(table, new float[] { 40f, 15f, 15f, 15f, 15f });
            CreateTableHeader(table, new[] { string.Empty, ("LblMinimum"), ("LblMaximum"), ("LblMeasured"), ("LblStatus") }, mLangMan);

            // Two rows per path, for sides A and B. The minimum column shows "-" and the maximum
            // shows ElevatedLevelMax with no decimals. AGCRatioTest is indexed by path position.
            if (mHealthCheckResult.MeterInformation.NumPaths > 0)
            {
                for (int i = 0; i < mHealthCheckResult.MeterInformation.NumPaths; i++)
                {
                    table.AddCell(CreateCell(mHealthCheckResult.MeterInformation.Paths[i].Name + "A"));
                    table.AddCell(CreateCell("-"));
                    table.AddCell(CreateCell(Constants.Limits.ElevatedLevelMax.ToString("F0")));
                    table.AddCell(
                        CreateCell(
                            mHealthCheckResult.PathAGCTest.AGCRatioTest[i].AGCLevelAAverage.ToString(
                                "F0")));
                    string result = CheckAGCLevel(mHealthCheckResult.PathAGCTest.AGCRatioTest[i].AGCLevelAAverage, EAGCLevel.ElevatedLevel);

                    var color = GetColor(result);
                    table.AddCell(CreateCell(result, true, mLangMan, color));

                    table.AddCell(CreateCell(mHealthCheckResult.MeterInformation.Paths[i].Name + "B"));
                    table.AddCell(CreateCell("-"));
                    table.AddCell(CreateCell(Constants.Limits.ElevatedLevelMax.ToString("F0")));
                    table.AddCell(
                        CreateCell(
                            mHealthCheckResult.PathAGCTest.AGCRatioTest[i].AGCLevelBAverage.ToString(
                                "F0")));
                     result = CheckAGCLevel(mHealthCheckResult.PathAGCTest.AGCRatioTest[i].AGCLevelBAverage, EAGCLevel.ElevatedLevel);

                    color = GetColor(result);
                    table.AddCell(CreateCell(result, true,mLangMan, color));
                }

            }
            else
            {
                table.AddCell(CreateCell("N/A"));
                table.AddCell(CreateCell("-"));
                table.AddCell(CreateCell("-"));
                table.AddCell(CreateCell("-"));
                table.AddCell(CreateCell("-"));
            }
            var tablePara = CreateTable(1, 100);
            tablePara.SpacingBefore = 5;
            tablePara.AddCell(table);
            return tablePara;
        }

        private PdfPTable GetLimitLevelRatio()
        {
            PdfPTable table = CreateTable(5);
            CreateTableColumns(table, new float[] { 40f, 15f, 15f, 15f, 15f });
            CreateTableHeader(table, new[] { string.Empty, ("LblMinimum"), ("LblMaximum"), ("LblMeasured"), ("LblStatus") }, mLangMan);

            if (mHealthCheckResult.MeterInformation.NumPaths > 0)
            {
                for (int i = 0; i < mHealthCheckResult.MeterInformation.NumPaths; i++)
                {
                    table.AddCell(CreateCell(mHealthCheckResult.MeterInformation.Paths[i].Name + "A"));
                    // This section is limited from below, so the warning limit is printed in the
                    // Minimum column and the Maximum column shows "-".
                    table.AddCell(CreateCell(Constants.Limits.LimitLevelRatioWarning.ToString("F2")));
                    table.AddCell(CreateCell("-"));
                    table.AddCell(
                        CreateCell(
                            mHealthCheckResult.PathAGCTest.AGCRatioTest[i].RatioLimitAToLevelAAverage.ToString(
                                "F2")));
                    string result = CheckAGCLevel(mHealthCheckResult.PathAGCTest.AGCRatioTest[i].RatioLimitAToLevelAAverage, EAGCLevel.LimitLevel);

                    var color = GetColor(result);
                    table.AddCell(CreateCell(result, true, mLangMan, color));

                    table.AddCell(CreateCell(mHealthCheckResult.MeterInformation.Paths[i].Name + "B"));
                    table.AddCell(CreateCell(Constants.Limits.LimitLevelRatioWarning.ToString("F2")));
                    table.AddCell(CreateCell("-"));
                    table.AddCell(
                        CreateCell(
                            mHealthCheckResult.PathAGCTest.AGCRatioTest[i].RatioLimitBToLevelBAverage.ToString(
                                "F2")));

                     result = CheckAGCLevel(mHealthCheckResult.PathAGCTest.AGCRatioTest[i].RatioLimitBToLevelBAverage, EAGCLevel.LimitLevel);

                    color = GetColor(result);
                    table.AddCell(CreateCell(result, true,mLangMan, color));
                }
            }
            else
            {
                table.AddCell(CreateCell("N/A"));
                table.AddCell(CreateCell("-"));
                table.AddCell(CreateCell("-"));
                table.AddCell(CreateCell("-"));
                table.AddCell(CreateCell("-"));
            }
            var tablePara = CreateTable(1, 100);
            tablePara.SpacingBefore = 5;
            tablePara.AddCell(table);
            return tablePara;
        }

        private PdfPTable GetLevelAvsBMismatch()
        {
            PdfPTable table = CreateTable(5);
            CreateTableColumns(table, new float[] { 40f, 15f, 15f, 15f, 15f });
            CreateTableHeader(table, new[] { string.Empty, ("LblMinimum"), ("LblMaximum"), ("LblMeasured"), ("LblStatus") }, mLangMan);

            if (mHealthCheckResult.MeterInformation.NumPaths > 0)
            {
                for (int i = 0; i < mHealthCheckResult.MeterInformation.NumPaths; i++)
                {
                    // One row per path, showing the mismatch between its A and B levels against
                    // the banded limits.
                    table.AddCell(CreateCell(mHealthCheckResult.MeterInformation.Paths[i].Name));
                    table.AddCell(CreateCell(Constants.Limits.LevelAvsBMismatchMin.ToString("F2")));
                    table.AddCell(CreateCell(Constants.Limits.LevelAvsBMismatchMax.ToString("F2")));
                    table.AddCell(CreateCell(mHealthCheckResult.PathAGCTest.AGCRatioTest[i].AGCLimitLevelMismatch.ToString("F2")));
                    string result = CheckAGCLevel(mHealthCheckResult.PathAGCTest.AGCRatioTest[i].AGCLimitLevelMismatch, EAGCLevel.LevelMismatch);
                    var color = GetColor(result);
                    table.AddCell(CreateCell(result, true, mLangMan, color));
                }
            }
            else
            {
                table.AddCell(CreateCell("N/A"));
                table.AddCell(CreateCell("-"));
                table.AddCell(CreateCell("-"));
                table.AddCell(CreateCell("-"));
                table.AddCell(CreateCell("-"));
            }

            var tablePara = CreateTable(1, 100);
            tablePara.SpacingBefore = 5;
            tablePara.AddCell(table);
            return tablePara;
        }

        private PdfPTable GetGasCompositions()
        {
            PdfPTable table = CreateTable(3, 10);
            CreateTableColumns(table, new float[] { 10, 50, 40 });

            CreateTableHeader(table, new[] { ("LblGasSymbol"), ("LblGasName"), ("LblMolPct") }, mLangMan);
            // The header is always written. Gas rows and the sum row appear only when the
            // composition holds at least one gas.
            if (mHealthCheckResult.AppliedGasComposition.Gases.Count > 0)
            {
                foreach (var gas in mHealthCheckResult.AppliedGasComposition.Gases)
                {
                    table.AddCell(CreateCell(gas.Symbol));
                    table.AddCell(CreateCell(gas.Name));
                    table.AddCell(CreateCell(gas.MolPct.ToString("F4")));
                }
                table.AddCell(CreateCell(string.Empty));
                table.AddCell(CreateCell(("LblGasSum"), true, mLangMan));
                // The sum adds every MolPct starting from 0.0. For example, 95.0 + 3.0 + 2.0
                // prints as "100.0000" in bold.
                double sum = mHealthCheckResult.AppliedGasComposition.Gases.Aggregate(0.0, (current, gas) => (current + gas.MolPct));
                table.AddCell(CreateCell(sum.ToString("F4"), true));
            }
            

            var tablePara = CreateTable(1, 100);
            tablePara.SpacingBefore = 5;
            tablePara.AddCell(table);
            return tablePara;
        }

        private PdfPTable GetProcessConditions()
        {
            PdfPTable table = CreateTable(3, 10);
            CreateTableColumns(table, new float[] { 10, 50, 40 });

            // The tags "PT" and "TT" are printed as they are; only the middle label is translated.
            table.AddCell(CreateCell("PT"));
            table.AddCell(CreateCell("LblPressure", false, mLangMan));
            table.AddCell(CreateCell(mHealthCheckResult.AppliedProcessConditions.ProcessPressure.ToString("F3") + " " + mHealthCheckResult.Symbols.Pressure));

            table.AddCell(CreateCell("TT"));
            table.AddCell(CreateCell("LblTemperature", false, mLangMan));
            table.AddCell(CreateCell(mHealthCheckResult.AppliedProcessConditions.ProcessTemperature.ToString("F3") + " " + mHealthCheckResult.Symbols.Temperature));

            var tablePara = CreateTable(1, 100);
            tablePara.SpacingBefore = 5;
            tablePara.AddCell(table);
            return tablePara;
        }

        private PdfPTable GetBaseConditions()
        {
            PdfPTable table = CreateTable(3, 10);
            CreateTableColumns(table, new float[] { 10, 50, 40 });

            // As in the process conditions, the tags Pb, Tb and Tc are printed as they are,
            // untranslated.
            table.AddCell(CreateCell("Pb"));
            table.AddCell(CreateCell("LblBasePressure", false, mLangMan));
            table.AddCell(CreateCell(mHealthCheckResult.AppliedProcessConditions.BasePressure.ToString("F3") + " " + mHealthCheckResult.Symbols.Pressure));

            table.AddCell(CreateCell("Tb"));
            table.AddCell(CreateCell("LblBaseTemperature", false, mLangMan));
            table.AddCell(CreateCell(mHealthCheckResult.AppliedProcessConditions.BaseTemperature.ToString("F3") + " " + mHealthCheckResult.Symbols.Temperature));

            table.AddCell(CreateCell("Tc"));
            table.AddCell(CreateCell("LblCombTemperature", false, mLangMan));
            table.AddCell(CreateCell(mHealthCheckResult.AppliedProcessConditions.CombTemperature.ToString("F3") + " " + mHealthCheckResult.Symbols.Temperature));

            var tablePara = CreateTable(1, 100);
            tablePara.SpacingBefore = 5;
            tablePara.AddCell(table);
            return tablePara;
        }

        private PdfPTable GetAGA10()
        {
            // Two columns, 60/40 after SetWidths, used by this and the next two builders.
            PdfPTable table = CreateTable(2, 40);
            CreateTableColumns(table, new float[] { 60, 40 });

            table.AddCell(CreateCell("LblVOS", false, mLangMan));
            table.AddCell(CreateCell(mHealthCheckResult.AppliedProcessConditions.AGA10VOS.ToString("F3") + " " + mHealthCheckResult.Symbols.Velocity));

            var tablePara = CreateTable(1, 100);
            tablePara.SpacingBefore = 5;
            tablePara.AddCell(table);
            return tablePara;
        }

        private PdfPTable GetAGA8()
        {
            PdfPTable table = CreateTable(2, 40);
            CreateTableColumns(table, new float[] { 60, 40 });

            table.AddCell(CreateCell("LblLineCompressibility", false, mLangMan));
            table.AddCell(CreateCell(mHealthCheckResult.AppliedProcessConditions.AGA8LineCompressibility.ToString("F3")));

            table.AddCell(CreateCell("LblLineDensity", false, mLangMan));
            table.AddCell(CreateCell(mHealthCheckResult.AppliedProcessConditions.AGA8LineDensity.ToString("F3") + " " + mHealthCheckResult.Symbols.Density));

            var tablePara = CreateTable(1, 100);
            tablePara.SpacingBefore = 5;
            tablePara.AddCell(table);
            return tablePara;
        }

        private PdfPTable GetViscosity()
        {
            PdfPTable table = CreateTable(2, 40);
            CreateTableColumns(table, new float[] { 60, 40 });

            table.AddCell(CreateCell("LabelViscosity", false, mLangMan));
            // Uses the same scientific format as the spool piece viscosity, for example "1.1E-05".
            table.AddCell(CreateCell(mHealthCheckResult.AppliedProcessConditions.CalculatedViscosity.ToString("0.0E+00") + " " + mHealthCheckResult.Symbols.Viscosity));

            var tablePara = CreateTable(1, 100);
            tablePara.SpacingBefore = 5;
            tablePara.AddCell(table);
            return tablePara;
        }

        private PdfPTable GetNotes()
        {
            var table = CreateTable(1);
            CreateTableColumns(table, new float[] { 100 });

            // The notes text is printed exactly as stored, without translation.
            table.AddCell(CreateCell(mHealthCheckResult.AppliedSetting.Notes));

            var tablePara = CreateTable(1,100);
            tablePara.SpacingBefore = 5;
            tablePara.AddCell(table);
            return tablePara;
        }
        #endregion Private Methods
        #region Helper Functions
        /// <summary>
        /// Maps the three status keys to their colours; any other string, including an empty one,
        /// gives black.
        /// </summary>
        private BaseColor GetColor(string result)
        {
            BaseColor color = BaseColor.Black;
            switch (result)
            {
                case "LblStatusPass":
                    color = green;
                    break;
                case "LblStatusAlarm":
                    color = red;
                    break;
                case "LblStatusWarning":
                    color = orange;
                    break;
            }
            return color;
        }

        private Paragraph GetParagraph(string label, LanguageManager langMan, float fontSize = 9, bool isBold = false, float spacingBefore = 0)
        {
            // A new Font is built on every call from the shared base fonts, so size and weight
            // never leak between paragraphs.
            var font = new Font(isBold ? mBaseFontBold : mBaseFont) { Size = fontSize };
            // With a null language manager the label is printed exactly as given; otherwise it is
            // treated as a key and looked up.
            return new Paragraph((langMan == null) ? label : langMan.GetText(label), font) { SpacingBefore = spacingBefore };
        }

        /// <summary>
        /// Pass langMan only when text is a resource key. With null, the text is printed as given,
        /// which suits values and already-translated labels. An alignment of 0 means left.
        /// </summary>
        private PdfPCell CreateCell(string text,bool boldText= false, LanguageManager langMan = null, BaseColor brush = null, int alignment = 0, int size = 9)
        {
            var ph = GetParagraph(text, langMan, size, boldText);
            // The colour is set on the paragraph's font after it is created; a null brush gives
            // black.
            ph.Font.Color = brush ?? BaseColor.Black;
            // Cells have no borders, so tables are drawn without grid lines, and header cells are
            // set apart only by their grey background.
            return new PdfPCell(ph)
            {
                BorderWidth = 0,
                HorizontalAlignment = alignment == 0 ? Element.ALIGN_LEFT : alignment
            };
        }

        private void CreateTableColumns(PdfPTable table, float[] cellWidths)
        {
            // An empty array keeps the widths from CreateTable. The values are relative, so
            // {40,15,15,15,15} gives 40% and 15% per column. Every call in this view passes as
            // many widths as the table has columns.
            if (!(cellWidths.Length > 0))
                return;
            table.SetWidths(cellWidths);
        }

        private void CreateTableHeader(PdfPTable table, string[] headers, LanguageManager langMan)
        {
            if (headers.Length > 0)
            {
                foreach (var header in headers)
                {
                    // An empty header string becomes a plain empty cell; other headers become bold
                    // translated text. Every header cell gets a light grey background.
                    PdfPCell cell = (header != string.Empty)
                                        ? CreateCell(header, true, langMan)
                                        : CreateCell(string.Empty);

                    cell.BackgroundColor = BaseColor.LightGray;
                    table.AddCell(cell);
                }
            }
        }

        /// <summary>
        /// The first column gets firstColumnWidth and the other columns share the remainder evenly
        /// as relative widths. For example, CreateTable(5) gives 65 and then 35/4 = 8.75 each, and
        /// CreateTable(2,50) gives 50 and 50. The column count must be at least 1, because
        /// widths[0] is always written. The table spans the full page width.
        /// </summary>
        private static PdfPTable CreateTable(int columns, int firstColumnWidth = 65)
        {
            // Create new table with specified column widths. Fix column sizes and create columns
            float[] widths = new float[columns];
            // First column width
            widths[0] = firstColumnWidth;
            // Percent left for all other columns
            int percentLeft = 100 - firstColumnWidth;
            // Others columns width
            if (columns > 1)
            {
                for (int i = 1; i < columns; i++)
                {
                    // Dividing by 1f keeps the fraction; integer division would turn 35/4 into 8.
                    widths[i] = percentLeft / (columns - 1f);
                }
            }
            return new PdfPTable(widths)
            {
                WidthPercentage = 100
            };
        }

        /// <summary>
        /// Renders the element off-screen at the given pixel size and returns BMP bytes with an
        /// opaque white background. A null element returns null.
        /// </summary>
        private static byte[] GetBitmap(UIElement uiElement, int height, int width)
        {
            if (uiElement == null)
                return null;
            // The Viewbox scales the element to fit the box, and Measure, Arrange and UpdateLayout
            // lay it out without any window.
            System.Windows.Controls.Viewbox viewbox = new System.Windows.Controls.Viewbox { Child = uiElement };
            viewbox.Measure(new Size(width, height));
            viewbox.Arrange(new Rect(0, 0, width, height));
            viewbox.UpdateLayout();
            // At 96 DPI one pixel equals one device-independent unit, so a 400×200 request yields
            // a 400×200 pixel bitmap. Pbgra32 keeps unpainted areas transparent.
            RenderTargetBitmap bitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(viewbox);
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            MemoryStream msPng = new MemoryStream();
            encoder.Save(msPng);
            // The PNG bytes are decoded by System.Drawing so the image can be drawn onto an opaque
            // bitmap. msPng is not closed here, and a GDI+ bitmap loaded from a stream needs that
            // stream for its whole lifetime.
            System.Drawing.Bitmap bitmapTransparent = new System.Drawing.Bitmap(msPng);

            System.Drawing.Bitmap bitmapWithWhiteBackground = new System.Drawing.Bitmap(bitmapTransparent.Width, bitmapTransparent.Height);
            System.Drawing.Graphics gfxWhiteBackground = System.Drawing.Graphics.FromImage(bitmapWithWhiteBackground);
            // Filling with white before drawing makes transparent pixels come out white in the PDF
            // image.
            gfxWhiteBackground.Clear(System.Drawing.Color.White);
            gfxWhiteBackground.DrawImageUnscaled(bitmapTransparent, 0, 0, bitmapTransparent.Width, bitmapTransparent.Height);
            MemoryStream msBmp = new MemoryStream();
            // Saved as BMP. The bytes are copied out before the graphics object and both bitmaps
            // are disposed.
            bitmapWithWhiteBackground.Save(msBmp, System.Drawing.Imaging.ImageFormat.Bmp);
            byte[] bytes = msBmp.ToArray();
            gfxWhiteBackground.Dispose();
            bitmapWithWhiteBackground.Dispose();
            bitmapTransparent.Dispose();
            return bytes;
        }

        #endregion Helper Functions
    }
}
