using _817_Lib;
using _843_HW_lib;
using _817_MessschieberLib;
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.tool.xml;
using System.IO.Compression;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Xps.Serialization;
using System.Windows.Xps.Packaging;
using System.Windows.Threading;
using MessageBox = System.Windows.MessageBox;
using System.Net.Sockets;
using HW_Lib_Inst_NS;
using WPFMessageBoxAli;
using ExcelUtillib_NS;
using System.Windows.Documents.DocumentStructures;
using SMCloudServicesLib_NS;
using ANT_NS;
using System.Xml.Serialization;
using Ude.NetStandard.Core;
using ExcelDataReader;
using System.Windows.Forms;
using static Plugin.Bluetooth.BluetoothDevice;
using FT260LibCSharp;
using MdiLibCSharp;
using System.Diagnostics.Eventing.Reader;

namespace _817_WPF
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Static, so this flag and the battery values below are shared by every MainWindow
        /// instance and persist for the life of the process.
        /// </summary>
        private static bool BattTest = false;
        /// <summary>
        /// Both battery values are ints. Any percentage built from them must multiply before
        /// dividing: 100 * 100 / 1000 gives 10, but 100 / 1000 * 100 gives 0.
        /// </summary>
        static int BattValAct = 100;
        /// <summary>
        /// If this is used as a divisor, it must stay non-zero.
        /// </summary>
        static int BattValMax = 1000;
        /// <summary>
        /// Static like the battery fields, so its state outlives a single window instance.
        /// </summary>
        static bool HelpOpenAlt = false;

        // Oberflächenelemente
        internal MainWindow MainWin;
        /// <summary>
        /// Every control type is fully qualified because iTextSharp.text, System.Windows.Forms,
        /// System.Windows.Controls and System.Windows.Shapes are all imported. Names such as Image,
        /// Label, Button and Rectangle would otherwise be ambiguous. The controls are created in
        /// field initializers, which run before any constructor body, so InitializeComponent can
        /// attach handlers without null checks. CanvasMeasure, both menu bars and the title bar
        /// share one Canvas_MouseDown handler, so that handler must not assume which canvas raised
        /// the event.
        /// </summary>
        internal System.Windows.Controls.Canvas CanvasMeasure = new System.Windows.Controls.Canvas();
        /// <summary>
        /// This label and the six elements after it, up to MainFrame, all route MouseDown to
        /// OberhalbDatagrid_MouseDown. Adding another element to that area means wiring it to the
        /// same handler.
        /// </summary>
        internal System.Windows.Controls.Label LblInValOben = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label LblInValUnten = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Image ImgSymbolOben = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgSymbolUnten = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgButtonSymbolOben = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgButtonSymbolUnten = new System.Windows.Controls.Image();
        /// <summary>
        /// MainFrame shares the OberhalbDatagrid_MouseDown handler with the labels and images above
        /// the grid.
        /// </summary>
        internal System.Windows.Controls.Frame MainFrame = new System.Windows.Controls.Frame();
        internal System.Windows.Controls.Canvas CanvasLowerMenüleiste = new System.Windows.Controls.Canvas();
        internal System.Windows.Controls.Button ButtonBohrungMittePositionsanzeige = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button ButtonBohrung = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button ButtonWelle = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button ButtonAntastungUnten = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button ButtonAntastungOben = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button ButtonNut = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button ButtonSteg = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button ButtonMinMaxFunkt = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button ButtonRechtwinkligkeit = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button ButtonProg = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button ButtonSaveTXT = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button ButtonSavePDF = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button ButtonWelleVonUnten = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button ButtonBohrungOben = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button ButtonWelleVonOben = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button ButtonBohrungUnten = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Canvas CanvasUpperMenüleiste = new System.Windows.Controls.Canvas();
        internal System.Windows.Controls.Button ButtonNullpunktLetzterMesswert = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button ButtonSymmetrieberechnung = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button ButtonDistanzberechnung = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button ButtonAutoKette = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Canvas CanvasWerkzeug = new System.Windows.Controls.Canvas();
        internal System.Windows.Controls.Image ImageOk = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImageAbbruch = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImageZ = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImageT = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImageZT = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImageTasterSchwarz = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImageDoppeltasterSchwarz = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImageKegeltasterSchwarz = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImageDoppeltasterObenInaktiv = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImageDoppeltasterObenAktiv = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImageNullpunktSchwarz = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImageNullpunktW01Schwarz = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImageNullpunktW02Schwarz = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImageNullpunktW03Schwarz = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImageNullpunktPrSchwarz = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgSymbolMassstabOben = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgSymbolTasterDurchmOben = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgSymbolKegelDurchmOben = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgAntastenOben = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgAntastenUnten = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgBohrungOben = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgBohrungUnten = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgWelleVonUnten = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgWelleVonOben = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgSymbolTasterAbstandUnten = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgSymbolMassstabUnten = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgDistanz = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgSymmetrie = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgDurchmesser = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImageNullpunktLetzterMesswertInaktiv = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImageNullpunktLetzterMesswertAktiv = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImageAutoDistanzInaktiv = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImageAutoDistanzAktiv = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImageAutoKetteInaktiv = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImageAutoKetteAktiv = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImageDoppeltasterUntenInaktiv = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImageDoppeltasterUntenAktiv = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgBohrungMitte = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImageTK = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImageTKW = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgSchnelltastenDoppelt = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgSchnelltastenEinfach = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgKonusWinkel = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgLadenRot = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgLadenGrün = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgDatenübertragungMahr = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgDatenübertragungMahrUsb = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgDatenübertragungDrucker = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgDatenübertragungDruckerBtBlau = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgDatenübertragungMahrFunk = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgDatenübertragungUSB = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgDatenübertragungUSB_NC = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgDatenübertragungMahrFunkOpened = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgDatenübertragungMahrFunkConnected = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgDatenübertragungMahrFunkIStick = new System.Windows.Controls.Image();
        /// <summary>
        /// This one is an Ellipse, while LedLifeFeed further down is a Rectangle, so the two cannot
        /// be swapped where a specific shape type is expected.
        /// </summary>
        internal System.Windows.Shapes.Ellipse LedLifeFeed_Copy = new System.Windows.Shapes.Ellipse();
        internal System.Windows.Controls.Image ImgDatenübertragungDruckerBtRot = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgQuickInaktiv = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgQuickAktiv = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgDatenübertragungDrucker_StickFehlt = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgUSB = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgMittelpunkt = new System.Windows.Controls.Image();
        /// <summary>
        /// The double-probe buttons get only Click handlers, unlike the two combined buttons below,
        /// which also react to press and release.
        /// </summary>
        internal System.Windows.Controls.Button ButtonDoppeltasterOben = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button ButtonDoppeltasterUnten = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button Button2D = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button ButtonKonusWinkelmessung = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button ButtonDemoAblauf = new System.Windows.Controls.Button();
        /// <summary>
        /// Besides Click, this button has PreviewMouseDown and PreviewMouseUp handlers. Press and
        /// release therefore reach code before the Click fires, and all three must be kept in step
        /// when changing its behaviour.
        /// </summary>
        internal System.Windows.Controls.Button ButtonWelleVonObenVonUnten = new System.Windows.Controls.Button();
        /// <summary>
        /// Same three-handler wiring as ButtonWelleVonObenVonUnten: PreviewMouseDown,
        /// PreviewMouseUp and Click.
        /// </summary>
        internal System.Windows.Controls.Button ButtonBohrungUntenOben = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button ButtonAutoDistanz = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Image ImageLeer = new System.Windows.Controls.Image();
        /// <summary>
        /// The field has the same name as its type, which is why the type is written in full. It
        /// handles ManipulationBoundaryFeedback, the touch-panning feedback raised when a scroll
        /// reaches its end, along with PreviewMouseDown and MouseUp.
        /// </summary>
        internal System.Windows.Controls.DataGrid DataGrid = new System.Windows.Controls.DataGrid();
        internal System.Windows.Controls.Canvas CanvasCurve = new System.Windows.Controls.Canvas();
        internal System.Windows.Controls.Canvas CanvasDiag = new System.Windows.Controls.Canvas();
        internal System.Windows.Controls.ListBox ListBoxComPorts = new System.Windows.Controls.ListBox();
        internal System.Windows.Controls.Button ButtonComPortDMOpen = new System.Windows.Controls.Button();
        internal System.Windows.Controls.ComboBox CbxSendCommand = new System.Windows.Controls.ComboBox();
        internal System.Windows.Controls.Button ButtonSendCommand = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Label LblComPortBreakCall = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox TextBoxTestDM = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Button ButtonAddVal = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button ButtonSaveText = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button ButtonClear = new System.Windows.Controls.Button();
        internal System.Windows.Controls.TextBox TextBoxDmLog = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.TextBox TextBoxSendPar = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.TextBox TextBoxSendHorzSystem = new System.Windows.Controls.TextBox();
        /// <summary>
        /// Each logging check box has separate Checked and Unchecked handlers, so both states must
        /// be handled when adding a new one.
        /// </summary>
        internal System.Windows.Controls.CheckBox CBxDoDmLog = new System.Windows.Controls.CheckBox();
        internal System.Windows.Controls.CheckBox CbxDoLogMw = new System.Windows.Controls.CheckBox();
        internal System.Windows.Controls.Button BtnTest1 = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button BtnShutDown2 = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button ButtonClearLog = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button BtnReset = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button BtnBootloader = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Label LblReadedHelligkeit = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label LblLcdHelligkeit = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label LblReadedHelligkeitRoh = new System.Windows.Controls.Label();
        /// <summary>
        /// Like the other log check boxes, this one is wired for both Checked and Unchecked.
        /// </summary>
        internal System.Windows.Controls.CheckBox CbxDoLogBrightness = new System.Windows.Controls.CheckBox();
        internal System.Windows.Controls.TextBox TextBoxStarLog = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Button BtnBeep = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button BtnDemo = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button BtnBeeperCtrlOn = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button BtnBeeperCtrlOff = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button BtnTest = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Label LblBattInfo = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label LblReferenziert = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Button BtnAusschalter = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Canvas CanvasEingabe = new System.Windows.Controls.Canvas();
        /// <summary>
        /// This box handles PreviewLostKeyboardFocus, KeyDown and KeyUp. The window also handles
        /// PreviewLostKeyboardFocus, and because preview events tunnel, the window's handler runs
        /// before this one.
        /// </summary>
        internal System.Windows.Controls.TextBox TextBoxEingabe = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Image ImgSymbolKegelTaster = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Canvas CanvasTexte = new System.Windows.Controls.Canvas();
        internal System.Windows.Controls.Label LblMsgMesswerteLöschen = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label LblMsgAlleMesswerteLöschen = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label LblMsgBezugswertInAuswahl = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label LblMsgTrotzdemLöschen = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label LblMsgHerunterfahren = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label LblMsgBattLow = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label LblMsgBattLowShutDown = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label LblMsgErrorPrinting = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label LblTxtMesswerte = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label LblMsgAlleMesswerteSenden = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label LblMsgProgAusMesswerten = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label LblMsgMesswertLöschen = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label LblMsgAlleMesswerteExportieren = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label LblMsgNichtReferenziert = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label LblMsgRefStart = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label LblMsgReffahrt = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label LblMsgArbeitsbereichFrei = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label LblMsgRefpunktVerloren = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label LblMsgMwListeVoll = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label LblMsgErgListeVoll = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label LblMsgKeinSpeichern = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label LblMsgTrotzdemSpeichern = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label LblMsgZuVieleProgSchritte = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Canvas CanvasTitelleiste = new System.Windows.Controls.Canvas();
        /// <summary>
        /// Date, time and unit labels react to MouseUp rather than MouseDown, unlike the elements
        /// above the grid.
        /// </summary>
        internal System.Windows.Controls.Label LblDate = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label LblTime = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label LabelUnit = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label LblHeat = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label LblKorr = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Image ImgSchnelltasten = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgPower = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgTK = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgTKW = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Label LblMwXCnt = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label LblMwZCnt = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label LblTickCall = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Image ImgBatt = new System.Windows.Controls.Image();
        /// <summary>
        /// Shapes.Rectangle, qualified because iTextSharp.text also defines a Rectangle type.
        /// </summary>
        internal System.Windows.Shapes.Rectangle RectBattRed = new System.Windows.Shapes.Rectangle();
        internal System.Windows.Shapes.Rectangle RectBatt = new System.Windows.Shapes.Rectangle();
        internal System.Windows.Controls.Label LblDemo = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Image ImgKZ = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgKZR = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgKR = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Label LblTestCnt = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label LblNoMax = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label LblAblStep = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label LblBattProz = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Image ImgBattFehlt = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Canvas CanvasRechts = new System.Windows.Controls.Canvas();
        internal System.Windows.Controls.Button ButtonMenü = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button ButtonHelp = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button ButtonNullpunkte = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button ButtonTasterkalibrierung = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button ButtonDatenübertragung = new System.Windows.Controls.Button();
        /// <summary>
        /// No handlers are attached to this indicator, so it is changed only from code.
        /// </summary>
        internal System.Windows.Shapes.Rectangle LedLifeFeed = new System.Windows.Shapes.Rectangle();
        /// <summary>
        /// Ok and Abbruch have their own Click handlers, separate from the arrow buttons in
        /// CanvasPfeilButtons.
        /// </summary>
        internal System.Windows.Controls.Button ButtonAbbruch = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button ButtonOk = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Canvas CanvasPfeilButtons = new System.Windows.Controls.Canvas();
        internal System.Windows.Controls.Button ButtonPfeilRechts = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button ButtonPfeilLinks = new System.Windows.Controls.Button();

        // Ereignisse der Oberflächenelemente verbinden
        public void InitializeComponent()
        {
            MainWin = this;
            MainWin.Loaded += MainWin_Loaded;
            MainWin.Closing += MainWin_Closing;
            MainWin.PreviewLostKeyboardFocus += MainWin_PreviewLostKeyboardFocus;

            CanvasMeasure.MouseDown += Canvas_MouseDown;
            CanvasLowerMenüleiste.MouseDown += Canvas_MouseDown;
            CanvasUpperMenüleiste.MouseDown += Canvas_MouseDown;
            CanvasTitelleiste.MouseDown += Canvas_MouseDown;

            LblInValOben.MouseDown += OberhalbDatagrid_MouseDown;
            LblInValUnten.MouseDown += OberhalbDatagrid_MouseDown;
            ImgSymbolOben.MouseDown += OberhalbDatagrid_MouseDown;
            ImgSymbolUnten.MouseDown += OberhalbDatagrid_MouseDown;
            ImgButtonSymbolOben.MouseDown += OberhalbDatagrid_MouseDown;
            ImgButtonSymbolUnten.MouseDown += OberhalbDatagrid_MouseDown;
            MainFrame.MouseDown += OberhalbDatagrid_MouseDown;

            ButtonBohrungMittePositionsanzeige.Click += ButtonBohrungMittePositionsanzeige_Click;
            ButtonBohrung.Click += ButtonBohrung_Click;
            ButtonWelle.Click += ButtonWelle_Click;
            ButtonAntastungUnten.Click += ButtonAntastungUnten_Click;
            ButtonAntastungOben.Click += ButtonAntastungOben_Click;
            ButtonNut.Click += ButtonNut_Click;
            ButtonSteg.Click += ButtonSteg_Click;
            ButtonMinMaxFunkt.Click += ButtonMinMaxFunkt_Click;
            ButtonRechtwinkligkeit.Click += ButtonRechtwinkligkeit_Click;
            ButtonProg.Click += ButtonProg_Click;
            ButtonSaveTXT.Click += ButtonSaveTxt_Click;
            ButtonSavePDF.Click += ButtonSavePDF_Click;
            ButtonWelleVonUnten.Click += ButtonWelleVonUnten_Click;
            ButtonBohrungOben.Click += ButtonBohrungOben_Click;
            ButtonWelleVonOben.Click += ButtonWelleVonOben_Click;
            ButtonBohrungUnten.Click += ButtonBohrungUnten_Click;

            ButtonNullpunktLetzterMesswert.Click += ButtonNullpunktLetzterMesswert_Click;
            ButtonSymmetrieberechnung.Click += ButtonSymmetrieberechnung_Click;
            ButtonDistanzberechnung.Click += ButtonDistanzberechnung_Click;
            ButtonAutoKette.Click += ButtonAutoKette_Click;

            ButtonDoppeltasterOben.Click += ButtonDoppeltasterOben_Click;
            ButtonDoppeltasterUnten.Click += ButtonDoppeltasterUnten_Click;
            Button2D.Click += Button2D_Click;
            ButtonKonusWinkelmessung.Click += ButtonKonusWinkelmessung_Click;
            ButtonDemoAblauf.Click += ButtonDemoAblauf_Click;
            ButtonWelleVonObenVonUnten.Click += ButtonWelleVonObenVonUnten_Click;
            ButtonWelleVonObenVonUnten.PreviewMouseDown += ButtonWelleVonObenVonUnten_PreviewMouseDown;
            ButtonWelleVonObenVonUnten.PreviewMouseUp += ButtonWelleVonObenVonUnten_PreviewMouseUp;
            ButtonBohrungUntenOben.Click += ButtonBohrungUntenOben_Click;
            ButtonBohrungUntenOben.PreviewMouseDown += ButtonBohrungUntenOben_PreviewMouseDown;
            ButtonBohrungUntenOben.PreviewMouseUp += ButtonBohrungUntenOben_PreviewMouseUp;
            ButtonAutoDistanz.Click += ButtonAutoDistanz_Click;

            DataGrid.MouseUp += DataGrid_MouseUp;
            DataGrid.PreviewMouseDown += DataGrid_PreviewMouseDown;
            DataGrid.ManipulationBoundaryFeedback += DataGrid_ManipulationBoundaryFeedback;

            ButtonComPortDMOpen.Click += ButtonComPortDMOpen_Click;
            ButtonSendCommand.Click += ButtonSendCommand_Click;
            ButtonAddVal.Click += ButtonAddVal_Click;
            ButtonSaveText.Click += ButtonSaveText_Click;
            ButtonClear.Click += ButtonClear_Click;
            CBxDoDmLog.Checked += CBxDoDmLog_Checked;
            CBxDoDmLog.Unchecked += CBxDoDmLog_Unchecked;
            CbxDoLogMw.Checked += CbxDoLogMw_Checked;
            CbxDoLogMw.Unchecked += CbxDoLogMw_Unchecked;
            BtnTest1.Click += BtnTest1_Click;
            BtnShutDown2.Click += BtnShutDown2_Click;
            ButtonClearLog.Click += ButtonClearLog_Click;
            BtnReset.Click += BtnReset_Click;
            BtnBootloader.Click += BtnBootloader_Click;
            CbxDoLogBrightness.Checked += CbxDoLogBrightness_Checked;
            CbxDoLogBrightness.Unchecked += CbxDoLogBrightness_Unchecked;
            BtnBeep.Click += BtnBeep_Click;
            BtnDemo.Click += BtnDemo_Click;
            BtnBeeperCtrlOn.Click += BtnBeeperCtrlOn_Click;
            BtnBeeperCtrlOff.Click += BtnBeeperCtrlOff_Click;
            BtnTest.Click += BtnTest_Click;
            BtnAusschalter.Click += BtnAusschalter_Click;

            TextBoxEingabe.PreviewLostKeyboardFocus += TextBox_PreviewLostKeyboardFocus;
            TextBoxEingabe.KeyDown += TextBox_KeyDown;
            TextBoxEingabe.KeyUp += TextBox_KeyUp;

            LblDate.MouseUp += LblDate_MouseUp;
            LblTime.MouseUp += LblTime_MouseUp;
            LabelUnit.MouseUp += LabelUnit_MouseUp;

            ButtonMenü.Click += ButtonMenü_Click;
            ButtonHelp.Click += ButtonHelp_Click;
            ButtonNullpunkte.Click += ButtonNullpunkte_Click;
            ButtonTasterkalibrierung.Click += ButtonTasterkalibrierung_Click;
            ButtonDatenübertragung.Click += ButtonDatenübertragung_Click;
            ButtonAbbruch.Click += ButtonAbbruch_Click;
            ButtonOk.Click += ButtonOk_Click;
            ButtonPfeilRechts.Click += ButtonPfeilRechts_Click;
            ButtonPfeilLinks.Click += ButtonPfeilLinks_Click;
        }
    }
}
