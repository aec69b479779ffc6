/*
 * A WPF window for a height-measuring device builds all its controls in code, arranges them in
 * rows inside canvases stacked in one StackPanel, and connects their events to the handlers below.
 * Probing positions arrive through HW_Lib's Antastung event, are passed to the UI thread and
 * handed to Messung, whose results appear as DataGrid rows and in the two large labels. Buttons
 * start measurement functions by name, toggle Messung options, and save, send, step through or
 * delete rows; a number-entry box opens whenever Messung.BrauchtEingabe is true and keeps focus
 * until it is confirmed or cancelled. A one-second DispatcherTimer refreshes the clock and
 * brightness, feeds demo probes and runs a battery monitor that warns at 10 % and, outside battery
 * test, closes the window at 5 %. A service panel, shown and hidden by the menu button, sends text
 * commands to the board and keeps logs.
 */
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
using Ude.Core;
using ExcelDataReader;
using System.Windows.Forms;
using static Plugin.Bluetooth.BluetoothDevice;
using FT260LibCSharp;
using MdiLibCSharp;
using System.Diagnostics.Eventing.Reader;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Input;

namespace _817_WPF
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// When true, Batterie ignores the real power status and lowers BattValAct by one percent
        /// per timer tick; BtnTest_Click switches it. As a static field it is shared by every
        /// MainWindow instance.
        /// </summary>
        private static bool BattTest = false;
        /// <summary>
        /// Current battery level on the scale 0..BattValMax; only its ratio to BattValMax is ever
        /// displayed, so 420 of 1000 shows as 42 %.
        /// </summary>
        static int BattValAct = 100;
        /// <summary>
        /// Scale of BattValAct; 1000 gives ten steps per percent, and the test mode subtracts
        /// BattValMax / 100 per tick, i.e. exactly one percent.
        /// </summary>
        static int BattValMax = 1000;
        /// <summary>
        /// Remembers whether the help text is shown in MainFrame; each click on the help button
        /// flips it, so the button alternates between showing and clearing the text.
        /// </summary>
        static bool HelpOpenAlt = false;

        // Oberflächenelemente
        internal MainWindow MainWin;
        /// <summary>
        /// Every control is created here by a field initializer, before the constructor body runs;
        /// InitializeComponent only hooks up their events, and the constructor sets captions and
        /// places them with Platziere.
        /// </summary>
        internal System.Windows.Controls.Canvas CanvasMeasure = new System.Windows.Controls.Canvas();
        internal System.Windows.Controls.Label LblInValOben = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label LblInValUnten = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Image ImgSymbolOben = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgSymbolUnten = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgButtonSymbolOben = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgButtonSymbolUnten = new System.Windows.Controls.Image();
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
        internal System.Windows.Shapes.Ellipse LedLifeFeed_Copy = new System.Windows.Shapes.Ellipse();
        internal System.Windows.Controls.Image ImgDatenübertragungDruckerBtRot = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgQuickInaktiv = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgQuickAktiv = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgDatenübertragungDrucker_StickFehlt = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgUSB = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Image ImgMittelpunkt = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Button ButtonDoppeltasterOben = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button ButtonDoppeltasterUnten = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button Button2D = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button ButtonKonusWinkelmessung = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button ButtonDemoAblauf = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button ButtonWelleVonObenVonUnten = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button ButtonBohrungUntenOben = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Button ButtonAutoDistanz = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Image ImageLeer = new System.Windows.Controls.Image();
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
        internal System.Windows.Shapes.Rectangle LedLifeFeed = new System.Windows.Shapes.Rectangle();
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

        // Messlogik, Board und Zustand des Fensters
        private readonly Messung Messung = new Messung();
        /// <summary>
        /// Connection to the board: the window opens ports, sends commands and reads brightness
        /// through it, and receives probe positions from its Antastung event.
        /// </summary>
        private readonly HW_Lib HW_Lib = new HW_Lib();
        /// <summary>
        /// DispatcherTimer raises Tick on the window's dispatcher thread, so Timer_Tick may touch
        /// controls directly; it is started in MainWin_Loaded and stopped when the window closes.
        /// </summary>
        private readonly DispatcherTimer Timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
        /// <summary>
        /// Source of the random probe positions produced while demo mode is on.
        /// </summary>
        private readonly Random Zufall = new Random();
        /// <summary>
        /// Ticks and TestCnt start at 0 and only count upward for display; BattGemeldet starts at
        /// 100, meaning no battery warning has been shown yet, and drops to 10 or 5 once the
        /// matching warning is shown.
        /// </summary>
        private int Ticks, TestCnt, BattGemeldet = 100;
        /// <summary>
        /// Flags set by the service-panel checkboxes and buttons; LangGedrückt holds the result of
        /// the last press on a quick button and is read by its Click handler.
        /// </summary>
        private bool DmLog, LogMw, LogHelligkeit, Demo, SchnelltastenEinfach, LangGedrückt;
        /// <summary>
        /// Time of the last PreviewMouseDown on either quick button; both buttons share this field
        /// and LangGedrückt.
        /// </summary>
        private DateTime Gedrückt;

        /// <summary>
        /// Sets up the whole window in code: events first, then captions and layout, then the data
        /// binding and the board event, and finally the state-dependent captions.
        /// </summary>
        public MainWindow()
        {
            // Must run before anything else here, because the event handlers it attaches, such as
            // Loaded, have to be in place before the window is shown.
            InitializeComponent();
            Title = "Höhenmessgerät";
            Width = 1020;
            // The width is fixed, slightly wider than the 1000-pixel WrapPanels that Platziere
            // creates, while the height follows the stacked canvases.
            SizeToContent = SizeToContent.Height;
            // Each call passes elements and, after a button, label or checkbox, the string that
            // becomes its caption; elements without a following string keep their own content or
            // receive it later from Beschriftung.
            Platziere(CanvasTitelleiste, 40, LblDate, LblTime, LabelUnit, LblHeat, LblKorr, LblMwXCnt, LblMwZCnt, LblTickCall,
                RectBattRed, RectBatt, LblDemo, LblTestCnt, LblNoMax, LblAblStep, LblBattProz);
            Platziere(CanvasMeasure, 130, LblInValOben, LblInValUnten, MainFrame);
            // ButtonAutoKette gets no string here because Beschriftung sets its caption together
            // with its on/off state.
            Platziere(CanvasUpperMenüleiste, 40, ButtonNullpunktLetzterMesswert, "Nullpunkt letzter Messwert",
                ButtonSymmetrieberechnung, "Symmetrie", ButtonDistanzberechnung, "Distanz", ButtonAutoKette);
            // The Ellipse and the Rectangle are not Controls, so Platziere leaves their sizes
            // alone; every string here follows a Button and becomes its caption.
            Platziere(CanvasWerkzeug, 70, LedLifeFeed_Copy, ButtonDoppeltasterOben, ButtonDoppeltasterUnten, Button2D,
                ButtonKonusWinkelmessung, "Konuswinkel", ButtonDemoAblauf, "Demo", ButtonWelleVonObenVonUnten,
                ButtonBohrungUntenOben, ButtonAutoDistanz);
            Platziere(CanvasLowerMenüleiste, 70, ButtonBohrungMittePositionsanzeige, "Nullpunkt Bohrungsmitte",
                ButtonBohrung, "Bohrung", ButtonWelle, "Welle", ButtonAntastungUnten, "Antastung unten",
                ButtonAntastungOben, "Antastung oben", ButtonNut, "Nut", ButtonSteg, "Steg", ButtonMinMaxFunkt, "Min/Max",
                ButtonRechtwinkligkeit, "Rechtwinkligkeit", ButtonProg, "Programm", ButtonSaveTXT, "Text speichern",
                ButtonSavePDF, "PDF speichern", ButtonWelleVonUnten, "Welle von unten", ButtonBohrungOben, "Bohrung oben",
                ButtonWelleVonOben, "Welle von oben", ButtonBohrungUnten, "Bohrung unten");
            // ButtonNullpunkte has no caption here; Beschriftung fills it with the active zero
            // point, for example "Nullpunkt W01" when AktiverNullpunkt is 0.
            Platziere(CanvasRechts, 40, ButtonMenü, "Menü", ButtonHelp, "Hilfe", ButtonNullpunkte,
                ButtonTasterkalibrierung, "Tasterkalibrierung", ButtonDatenübertragung, "Daten senden", LedLifeFeed,
                ButtonAbbruch, "Abbruch", ButtonOk, "Ok");
            Platziere(CanvasPfeilButtons, 40, ButtonPfeilLinks, "Zurück", ButtonPfeilRechts, "Weiter");
            Platziere(CanvasEingabe, 40, TextBoxEingabe);
            // All service controls go into CanvasDiag, which is collapsed further down until the
            // menu button shows it.
            Platziere(CanvasDiag, 330, ListBoxComPorts, ButtonComPortDMOpen, "Port öffnen", CbxSendCommand,
                ButtonSendCommand, "Senden", LblComPortBreakCall, TextBoxTestDM, ButtonAddVal, "Testwert antasten",
                ButtonSaveText, "Log speichern", ButtonClear, "Log leeren", TextBoxDmLog, TextBoxSendPar,
                TextBoxSendHorzSystem, CBxDoDmLog, "Befehle loggen", CbxDoLogMw, "Messwerte loggen", BtnTest1, "Test 1",
                BtnShutDown2, "Herunterfahren", ButtonClearLog, "Start-Log leeren", BtnReset, "Reset",
                BtnBootloader, "Bootloader", LblReadedHelligkeit, LblLcdHelligkeit, LblReadedHelligkeitRoh,
                CbxDoLogBrightness, "Helligkeit loggen", TextBoxStarLog, BtnBeep, "Beep", BtnDemo, "Demo",
                BtnBeeperCtrlOn, "Beeper ein", BtnBeeperCtrlOff, "Beeper aus", BtnTest, "Batterietest", LblBattInfo,
                LblReferenziert, BtnAusschalter, "Ausschalten");
            // CanvasTexte is never added to the window's content, so these labels are not
            // displayed; Meldung reads their Content as message text, which is why every label
            // passed to Meldung needs a caption here.
            Platziere(CanvasTexte, 0, LblMsgMesswertLöschen, "Messwert löschen?",
                LblMsgMesswerteLöschen, "Ausgewählte Messwerte löschen?", LblMsgAlleMesswerteLöschen, "Alle Messwerte löschen?",
                LblMsgHerunterfahren, "Gerät herunterfahren?", LblMsgBattLow, "Akku schwach: bitte das Netzteil anschließen.",
                LblMsgBattLowShutDown, "Akku leer: das Programm wird beendet.", LblMsgErrorPrinting, "Die Datei konnte nicht geschrieben werden.",
                LblTxtMesswerte, "Messwerte", LblMsgAlleMesswerteSenden, "Alle Messwerte senden?",
                LblMsgProgAusMesswerten, "Programm aus den Messwerten erstellen?", LblMsgMwListeVoll, "Die Messwertliste ist voll.",
                LblMsgKeinSpeichern, "Keine Messwerte vorhanden.", LblMsgZuVieleProgSchritte, "Zu viele Programmschritte (höchstens 20).");
            // Both value labels share one font size so that the measured value and the function
            // name or centre line up.
            LblInValOben.FontSize = LblInValUnten.FontSize = 28;
            MainFrame.Width = 500;
            MainFrame.Height = 120;
            // Hides the Frame's back and forward bar; MainFrame only displays the help text that
            // ButtonHelp_Click loads.
            MainFrame.NavigationUIVisibility = System.Windows.Navigation.NavigationUIVisibility.Hidden;
            TextBoxDmLog.Width = TextBoxStarLog.Width = 300;
            TextBoxDmLog.Height = TextBoxStarLog.Height = 100;
            TextBoxDmLog.VerticalScrollBarVisibility = TextBoxStarLog.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            // The chained assignment gives all five sizes the value 16; RectBatt's width is set
            // later by Batterie from the charge level.
            RectBatt.Height = RectBattRed.Height = RectBattRed.Width = LedLifeFeed.Width = LedLifeFeed.Height = 16;
            RectBatt.Fill = LedLifeFeed.Fill = System.Windows.Media.Brushes.Green;
            RectBattRed.Fill = System.Windows.Media.Brushes.Red;
            DataGrid.Height = 250;
            // The grid is read-only because its rows come from Messung; the user only selects,
            // pages through and deletes them.
            DataGrid.IsReadOnly = true;
            // Collapsed panels take no room in the StackPanel, so the window height grows only
            // when the input box or the service panel is shown.
            CanvasEingabe.Visibility = CanvasDiag.Visibility = Visibility.Collapsed;
            // The order of the children fixes the vertical order on screen; CanvasTexte is left
            // out on purpose, since its labels only carry texts.
            Content = new StackPanel { Children = { CanvasTitelleiste, CanvasMeasure, CanvasUpperMenüleiste, CanvasWerkzeug,
                DataGrid, CanvasLowerMenüleiste, CanvasRechts, CanvasPfeilButtons, CanvasEingabe, CanvasDiag } };
            // The grid shows the very collection that Messung fills and that the delete and count
            // code below works on.
            DataGrid.ItemsSource = Messung.Messwerte;
            // Runs for every column the grid generates, both now and again each time
            // LabelUnit_MouseUp switches AutoGenerateColumns off and on.
            DataGrid.AutoGeneratingColumn += (s, e) =>
            {
                // Only the Wert and Mitte columns get Messung.Format, read at the moment the
                // column is generated, so the columns follow the current unit; the cast assumes
                // these columns are bound columns, which holds for the text columns the grid
                // generates for such properties.
                if (e.PropertyName == "Wert" || e.PropertyName == "Mitte") ((DataGridBoundColumn)e.Column).Binding.StringFormat = Messung.Format;
            };
            // Dispatcher.Invoke runs Antastung on the window's thread and blocks the caller until
            // it returns, so the handler may touch controls whichever thread raises the event.
            HW_Lib.Antastung += z => Dispatcher.Invoke(() => Antastung(z));
            // Fills in the captions that depend on Messung and on the quick-button mode, which
            // Platziere has left empty.
            Beschriftung();
        }

        /// <summary>Setzt die Elemente nebeneinander in Reihen in die Leinwand; ein Text beschriftet das Element davor.</summary>
        private static void Platziere(System.Windows.Controls.Canvas canvas, double höhe, params object[] inhalt)
        {
            // One WrapPanel per canvas; it breaks its children into rows at 1000 pixels, so a long
            // list such as the lower menu bar spreads over several rows.
            var reihen = new WrapPanel { Width = 1000 };
            foreach (object o in inhalt)
            {
                // A string labels the element added just before it, so a string must never come
                // first or follow an element that is not a ContentControl; otherwise the index
                // lookup or the cast throws.
                if (o is string text) ((ContentControl)reihen.Children[reihen.Children.Count - 1]).Content = text;
                else
                {
                    var element = (FrameworkElement)o;
                    element.Margin = new Thickness(2);
                    // Only Controls (buttons, labels, text boxes, lists) get the minimum width;
                    // shapes and images keep their own sizes.
                    if (element is System.Windows.Controls.Control) element.MinWidth = 80;
                    reihen.Children.Add(element);
                }
            }
            // The canvas keeps this fixed height however many rows its WrapPanel needs.
            canvas.Height = höhe;
            canvas.Children.Add(reihen);
        }

        /// <summary>
        /// Uses Collapsed rather than Hidden, so an element that is not shown also takes no space
        /// in the layout.
        /// </summary>
        private static Visibility Sichtbar(bool sichtbar) => sichtbar ? Visibility.Visible : Visibility.Collapsed;

        /// <summary>Zeigt den Text des Labels; als Frage mit Ja/Nein, true für Ja.</summary>
        private bool Meldung(System.Windows.Controls.Label text, bool frage = false) =>
            MessageBox.Show(text.Content.ToString(), Title, frage ? MessageBoxButton.YesNo : MessageBoxButton.OK) == MessageBoxResult.Yes;

        /// <summary>Eine Zahl mit Komma oder Punkt, sonst null.</summary>
        private static double? Zahl(string text) =>
            double.TryParse(text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out double zahl) ? zahl : (double?)null;

        /// <summary>
        /// The leading space lets callers append the result straight to a caption, as in
        /// "Auto-Distanz ein".
        /// </summary>
        private static string EinAus(bool ein) => ein ? " ein" : " aus";

        /// <summary>Die Beschriftungen, die einen Zustand zeigen.</summary>
        private void Beschriftung()
        {
            ButtonDoppeltasterOben.Content = "Doppeltaster oben" + EinAus(Messung.DoppeltasterOben);
            ButtonDoppeltasterUnten.Content = "Doppeltaster unten" + EinAus(Messung.DoppeltasterUnten);
            Button2D.Content = "Achse " + Messung.Achse;
            ButtonAutoDistanz.Content = "Auto-Distanz" + EinAus(Messung.AutoDistanz);
            ButtonAutoKette.Content = "Auto-Kette" + EinAus(Messung.AutoKette);
            ButtonNullpunkte.Content = "Nullpunkt W0" + (Messung.AktiverNullpunkt + 1);
            // In double mode the quick buttons start the two-sided functions "Bohrung" and
            // "Welle"; in single mode they start only the lower hole or the upper shaft.
            ButtonBohrungUntenOben.Content = SchnelltastenEinfach ? "Bohrung unten (einfach)" : "Bohrung (doppelt)";
            ButtonWelleVonObenVonUnten.Content = SchnelltastenEinfach ? "Welle von oben (einfach)" : "Welle (doppelt)";
            LabelUnit.Content = Messung.Zoll ? "inch" : "mm";
        }

        // Start und Rahmen
        private void MainWin_Loaded(object sender, RoutedEventArgs e)
        {
            // The port list is read once when the window loads; a port that appears later is not
            // listed.
            ListBoxComPorts.ItemsSource = System.IO.Ports.SerialPort.GetPortNames();
            CbxSendCommand.ItemsSource = new[] { "RESET", "BOOT", "BEEP", "BEEPER ON", "BEEPER OFF", "TEST1" };
            // The Tick handler is attached here rather than in the constructor, so the first tick
            // can only come after the window has loaded.
            Timer.Tick += Timer_Tick;
            Timer.Start();
        }

        /// <summary>
        /// Stopping the timer keeps Timer_Tick from running after closing has begun, which also
        /// covers the Close call inside Batterie.
        /// </summary>
        private void MainWin_Closing(object sender, System.ComponentModel.CancelEventArgs e) => Timer.Stop();

        private void Timer_Tick(object sender, EventArgs e)
        {
            // "d" and "T" are the current culture's short date and long time patterns.
            LblDate.Content = DateTime.Now.ToString("d");
            LblTime.Content = DateTime.Now.ToString("T");
            // Opacity starts at 1, so the life indicator alternates between 1 and 0 each second,
            // showing that the UI thread is still handling ticks.
            LedLifeFeed.Opacity = 1 - LedLifeFeed.Opacity;
            LblTickCall.Content = ++Ticks;
            int roh = HW_Lib.Helligkeit;
            LblReadedHelligkeitRoh.Content = roh;
            // Integer arithmetic: a raw value of 512 gives 51200 / 1023 = 50 %, and 1023 gives 100
            // %.
            LblReadedHelligkeit.Content = roh * 100 / 1023 + " %";
            if (LogHelligkeit) TextBoxStarLog.AppendText(LblTime.Content + " Helligkeit " + roh + "\n");
            // In demo mode every tick passes a random position between 10 and 90 to
            // HW_Lib.Antasten.
            if (Demo) HW_Lib.Antasten(10 + Zufall.NextDouble() * 80);
            Batterie();
        }

        /// <summary>
        /// Updates the battery display each second and raises each warning once per discharge:
        /// BattGemeldet records the last warning shown (100 none, 10 low, 5 empty) and only resets
        /// to 100 once the level is above 10 % again.
        /// </summary>
        private void Batterie()
        {
            // SystemInformation.PowerStatus is the Windows Forms power status; BatteryLifePercent
            // is a fraction, so 0.42 becomes 420 on the 0..1000 scale below.
            PowerStatus status = SystemInformation.PowerStatus;
            if (BattTest)
            {
                // Subtracts 10 of 1000 per tick, one percent; Math.Max stops the simulated level
                // at 0, reached after 100 ticks from a full start.
                BattValAct = Math.Max(0, BattValAct - BattValMax / 100);
                LblTestCnt.Content = ++TestCnt;
            }
            else BattValAct = (int)(status.BatteryLifePercent * BattValMax);
            // Example: BattValAct 420 gives 420 * 100 / 1000 = 42 %, and RectBatt is then 42 * 0.4
            // = 16.8 pixels wide, 40 at most.
            int prozent = BattValAct * 100 / BattValMax;
            bool keinAkku = status.BatteryChargeStatus.HasFlag(BatteryChargeStatus.NoSystemBattery);
            LblBattProz.Content = prozent + " %";
            RectBatt.Width = prozent * 0.4;
            RectBattRed.Visibility = Sichtbar(prozent <= 10);
            ImgBattFehlt.Visibility = Sichtbar(keinAkku);
            ImgLadenGrün.Visibility = Sichtbar(status.PowerLineStatus == System.Windows.Forms.PowerLineStatus.Online);
            // && binds tighter than ||, so the reset happens above 10 %, or on a machine without a
            // battery as long as the test is off; in test mode a missing battery does not block
            // the warnings.
            if (prozent > 10 || keinAkku && !BattTest) BattGemeldet = 100;
            else if (prozent <= 5 && BattGemeldet > 5)
            {
                BattGemeldet = 5;
                Meldung(LblMsgBattLowShutDown);
                // The message box blocks until it is confirmed, then the window closes; in test
                // mode only the message appears.
                if (!BattTest) Close();
            }
            else if (BattGemeldet > 10)
            {
                BattGemeldet = 10;
                Meldung(LblMsgBattLow);
            }
        }

        private void BtnTest_Click(object sender, RoutedEventArgs e)
        {
            // Starting a test sets the simulated level to full, so the count down to the warnings
            // starts at 100 %; switching the test off lets the next tick read the real status
            // again.
            BattTest = !BattTest;
            if (BattTest) BattValAct = BattValMax;
        }

        /// <summary>
        /// Opens the Windows date and time settings through the control panel applet; the time
        /// label does the same.
        /// </summary>
        private void LblDate_MouseUp(object sender, MouseButtonEventArgs e) => System.Diagnostics.Process.Start("control", "timedate.cpl");

        private void LblTime_MouseUp(object sender, MouseButtonEventArgs e) => LblDate_MouseUp(sender, e);

        /// <summary>
        /// Each click flips the service panel between shown and collapsed.
        /// </summary>
        private void ButtonMenü_Click(object sender, RoutedEventArgs e) => CanvasDiag.Visibility = Sichtbar(CanvasDiag.Visibility != Visibility.Visible);

        private void ButtonHelp_Click(object sender, RoutedEventArgs e)
        {
            HelpOpenAlt = !HelpOpenAlt;
            // The help file is read from the program folder on every opening, so edits show up
            // without a restart; a missing file makes ReadAllText throw, and nothing here catches
            // it.
            MainFrame.Content = HelpOpenAlt ? System.IO.File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + "Hilfe.txt") : null;
        }

        private void BtnAusschalter_Click(object sender, RoutedEventArgs e)
        {
            // Only a Yes answer leads to the actual shutdown, whereas BtnShutDown2 on the service
            // panel shuts down without asking.
            if (Meldung(LblMsgHerunterfahren, true)) BtnShutDown2_Click(sender, e);
        }

        private void BtnShutDown2_Click(object sender, RoutedEventArgs e)
        {
            // Starts the Windows shutdown command with a zero delay and then closes the window, so
            // the program ends even if the command fails.
            System.Diagnostics.Process.Start("shutdown", "/s /t 0");
            Close();
        }

        // Servicebildschirm
        private void Senden(string befehl)
        {
            HW_Lib.Senden(befehl);
            // Logged after the call to HW_Lib.Senden, with a "> " prefix, and only while the
            // checkbox is ticked.
            if (DmLog) TextBoxDmLog.AppendText("> " + befehl + "\n");
        }

        private void ButtonComPortDMOpen_Click(object sender, RoutedEventArgs e)
        {
            // Without a selected port nothing happens.
            if (ListBoxComPorts.SelectedItem is string port) HW_Lib.Öffnen(port);
        }

        private void ButtonSendCommand_Click(object sender, RoutedEventArgs e)
        {
            // A parameter is appended after one space, e.g. command "BEEP" with parameter "3"
            // sends "BEEP 3"; with an empty command nothing is sent.
            if (CbxSendCommand.Text != "") Senden(TextBoxSendPar.Text == "" ? CbxSendCommand.Text : CbxSendCommand.Text + " " + TextBoxSendPar.Text);
        }

        private void BtnReset_Click(object sender, RoutedEventArgs e) => Senden("RESET");
        private void BtnBootloader_Click(object sender, RoutedEventArgs e) => Senden("BOOT");
        private void BtnBeep_Click(object sender, RoutedEventArgs e) => Senden("BEEP");
        private void BtnBeeperCtrlOn_Click(object sender, RoutedEventArgs e) => Senden("BEEPER ON");
        private void BtnBeeperCtrlOff_Click(object sender, RoutedEventArgs e) => Senden("BEEPER OFF");
        private void BtnTest1_Click(object sender, RoutedEventArgs e) => Senden("TEST1");
        private void CBxDoDmLog_Checked(object sender, RoutedEventArgs e) => DmLog = true;
        private void CBxDoDmLog_Unchecked(object sender, RoutedEventArgs e) => DmLog = false;
        private void CbxDoLogBrightness_Checked(object sender, RoutedEventArgs e) => LogHelligkeit = true;
        private void CbxDoLogBrightness_Unchecked(object sender, RoutedEventArgs e) => LogHelligkeit = false;
        private void CbxDoLogMw_Checked(object sender, RoutedEventArgs e) => LogMw = true;
        private void CbxDoLogMw_Unchecked(object sender, RoutedEventArgs e) => LogMw = false;
        private void ButtonClear_Click(object sender, RoutedEventArgs e) => TextBoxDmLog.Clear();
        private void ButtonClearLog_Click(object sender, RoutedEventArgs e) => TextBoxStarLog.Clear();

        /// <summary>
        /// Saves the command log, not the measurement list.
        /// </summary>
        private void ButtonSaveText_Click(object sender, RoutedEventArgs e) =>
            Speichern("Text|*.txt", datei => System.IO.File.WriteAllText(datei, TextBoxDmLog.Text));

        /// <summary>Schreibt in eine Datei, die ein SaveFileDialog wählt; ein Fehler beim Schreiben wird gemeldet.</summary>
        private void Speichern(string filter, Action<string> schreiben)
        {
            // This is the Windows Forms dialog, so its result is compared with
            // System.Windows.Forms.DialogResult; a cancelled dialog writes nothing.
            var dialog = new SaveFileDialog { Filter = filter };
            if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
            try { schreiben(dialog.FileName); }
            catch (Exception ex) when (ex is System.IO.IOException || ex is UnauthorizedAccessException) { Meldung(LblMsgErrorPrinting); }
        }

        private void ButtonAddVal_Click(object sender, RoutedEventArgs e)
        {
            // Feeds a typed position to the board as a test probe; text that Zahl cannot parse is
            // ignored without a message.
            if (Zahl(TextBoxTestDM.Text) is double position) HW_Lib.Antasten(position);
        }

        private void BtnDemo_Click(object sender, RoutedEventArgs e)
        {
            Demo = !Demo;
            // The title-bar label shows "Demo" while the mode is on and is emptied otherwise.
            LblDemo.Content = Demo ? "Demo" : "";
        }

        /// <summary>
        /// The demo button on the tool bar and the one on the service panel share one flag.
        /// </summary>
        private void ButtonDemoAblauf_Click(object sender, RoutedEventArgs e) => BtnDemo_Click(sender, e);

        // Messen
        private void Starte(string funktion)
        {
            Messung.Starte(funktion);
            LblInValUnten.Content = funktion;
            Eingabe(Messung.BrauchtEingabe);
        }

        private void Eingabe(bool offen)
        {
            // Showing the panel also makes Antastung ignore board probes and changes what Ok and
            // Abbruch do.
            CanvasEingabe.Visibility = Sichtbar(offen);
            if (!offen) return;
            // The box is cleared and focused on each opening, so typing goes straight into it and
            // no old number is carried over.
            TextBoxEingabe.Clear();
            TextBoxEingabe.Focus();
        }

        /// <summary>Ein Antastpunkt des Boards; bei offener Eingabe nicht genommen.</summary>
        private void Antastung(double position)
        {
            // Uses IsVisible rather than Visibility, so probes are also dropped while the input
            // panel is open; every accepted probe passes through Liste.
            if (!CanvasEingabe.IsVisible) Liste(() => Messung.Antasten(position));
        }

        /// <summary>Zeigt die Zeile, die eine Messung liefert; eine volle Liste wird gemeldet.</summary>
        private void Liste(Func<Messwert> messen)
        {
            Messwert m;
            try { m = messen(); }
            catch (InvalidOperationException) { Meldung(LblMsgMwListeVoll); return; }
            // A null result means no row was produced by this call, so the display, log and
            // counters stay as they are.
            if (m == null) return;
            Anzeigen(m);
            DataGrid.ScrollIntoView(m);
            // Runs after Anzeigen because the log takes the already formatted value from
            // LblInValOben.
            if (LogMw) TextBoxDmLog.AppendText(m.Nr + " " + m.Funktion + " " + LblInValOben.Content + "\n");
            Zähler();
            // Re-evaluated after each result, so a function that needs a number after a probe
            // opens the input box at that point.
            Eingabe(Messung.BrauchtEingabe);
        }

        private void Anzeigen(Messwert m)
        {
            LblInValOben.Content = m.Wert.ToString(Messung.Format);
            // The centre is shown when the row has one; otherwise the lower label shows the
            // function name.
            LblInValUnten.Content = m.Mitte?.ToString(Messung.Format) ?? m.Funktion;
        }

        /// <summary>Zeilen je Achse und der Programmschritt.</summary>
        private void Zähler()
        {
            LblMwZCnt.Content = "Z: " + Messung.Messwerte.Count(m => m.Achse == "Z");
            LblMwXCnt.Content = "X: " + Messung.Messwerte.Count(m => m.Achse == "X");
            // Schritt counts from 0, so step 0 of a three-step program shows "1/3"; without a
            // program the label is empty.
            LblAblStep.Content = Messung.Programm.Count > 0 ? Messung.Schritt + 1 + "/" + Messung.Programm.Count : "";
        }

        private void ButtonAntastungOben_Click(object sender, RoutedEventArgs e) => Starte("Antastung oben");
        private void ButtonAntastungUnten_Click(object sender, RoutedEventArgs e) => Starte("Antastung unten");
        private void ButtonBohrungUnten_Click(object sender, RoutedEventArgs e) => Starte("Bohrung unten");
        private void ButtonBohrungOben_Click(object sender, RoutedEventArgs e) => Starte("Bohrung oben");
        private void ButtonWelleVonOben_Click(object sender, RoutedEventArgs e) => Starte("Welle von oben");
        private void ButtonWelleVonUnten_Click(object sender, RoutedEventArgs e) => Starte("Welle von unten");
        private void ButtonBohrung_Click(object sender, RoutedEventArgs e) => Starte("Bohrung");
        private void ButtonWelle_Click(object sender, RoutedEventArgs e) => Starte("Welle");
        private void ButtonNut_Click(object sender, RoutedEventArgs e) => Starte("Nut");
        private void ButtonSteg_Click(object sender, RoutedEventArgs e) => Starte("Steg");
        private void ButtonMinMaxFunkt_Click(object sender, RoutedEventArgs e) => Starte("Min/Max");
        private void ButtonRechtwinkligkeit_Click(object sender, RoutedEventArgs e) => Starte("Rechtwinkligkeit");
        private void ButtonTasterkalibrierung_Click(object sender, RoutedEventArgs e) => Starte("Tasterkalibrierung");
        private void ButtonKonusWinkelmessung_Click(object sender, RoutedEventArgs e) => Starte("Konuswinkel");

        private void ButtonDoppeltasterOben_Click(object sender, RoutedEventArgs e)
        {
            Messung.DoppeltasterOben = !Messung.DoppeltasterOben;
            Beschriftung();
        }

        private void ButtonDoppeltasterUnten_Click(object sender, RoutedEventArgs e)
        {
            Messung.DoppeltasterUnten = !Messung.DoppeltasterUnten;
            Beschriftung();
        }

        private void Button2D_Click(object sender, RoutedEventArgs e)
        {
            // Any axis value other than "Z" becomes "Z", so the button only ever alternates
            // between Z and X.
            Messung.Achse = Messung.Achse == "Z" ? "X" : "Z";
            Beschriftung();
        }

        /// <summary>
        /// Both quick buttons record their press time here; PreviewMouseDown tunnels before the
        /// button handles the press itself.
        /// </summary>
        private void ButtonBohrungUntenOben_PreviewMouseDown(object sender, MouseButtonEventArgs e) => Gedrückt = DateTime.Now;

        /// <summary>Nach einem Druck von mindestens 1 s wechseln die Schnelltasten zwischen doppelt und einfach.</summary>
        private void ButtonBohrungUntenOben_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // PreviewMouseUp runs before the button raises Click, so the Click handlers below
            // already see whether this press was long.
            LangGedrückt = DateTime.Now - Gedrückt >= TimeSpan.FromSeconds(1);
            if (!LangGedrückt) return;
            // One long press on either quick button switches both, because both read
            // SchnelltastenEinfach.
            SchnelltastenEinfach = !SchnelltastenEinfach;
            Beschriftung();
        }

        private void ButtonBohrungUntenOben_Click(object sender, RoutedEventArgs e)
        {
            // A long press only switches the mode and starts no measurement; a Click from the
            // keyboard finds LangGedrückt as the last mouse press left it.
            if (!LangGedrückt) Starte(SchnelltastenEinfach ? "Bohrung unten" : "Bohrung");
        }

        /// <summary>
        /// The shaft button reuses the hole button's timing handlers, so both share one mode and
        /// one press state.
        /// </summary>
        private void ButtonWelleVonObenVonUnten_PreviewMouseDown(object sender, MouseButtonEventArgs e) => ButtonBohrungUntenOben_PreviewMouseDown(sender, e);
        private void ButtonWelleVonObenVonUnten_PreviewMouseUp(object sender, MouseButtonEventArgs e) => ButtonBohrungUntenOben_PreviewMouseUp(sender, e);

        private void ButtonWelleVonObenVonUnten_Click(object sender, RoutedEventArgs e)
        {
            if (!LangGedrückt) Starte(SchnelltastenEinfach ? "Welle von oben" : "Welle");
        }

        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            // With the input box closed, Ok finishes the current measurement through
            // Messung.Beenden, and the result goes through Liste like a probe.
            if (!CanvasEingabe.IsVisible) Liste(Messung.Beenden);
            else if (Zahl(TextBoxEingabe.Text) is double zahl)
            {
                // The number is handed to Messung and the box closes; no row is produced here, and
                // Antastung accepts probes again.
                Messung.Eingabe = zahl;
                Eingabe(false);
            }
        }

        private void ButtonAbbruch_Click(object sender, RoutedEventArgs e)
        {
            // First level: a running measurement, either an open input box or collected points, is
            // cancelled, and no rows are touched.
            if (CanvasEingabe.IsVisible || Messung.Punkte.Count > 0)
            {
                Eingabe(false);
                Messung.Punkte.Clear();
                return;
            }
            // The selection is copied to a list first because removing rows from Messwerte changes
            // DataGrid.SelectedItems while it is being read.
            var auswahl = DataGrid.SelectedItems.Cast<Messwert>().ToList();
            // The question depends on the selection: none selected asks about all rows, one about
            // a single row, several about the selected ones; a No answer deletes nothing.
            if (!Meldung(auswahl.Count == 0 ? LblMsgAlleMesswerteLöschen : auswahl.Count == 1 ? LblMsgMesswertLöschen : LblMsgMesswerteLöschen, true)) return;
            // With nothing selected the loop below does nothing, so Clear is the only deletion in
            // that case.
            if (auswahl.Count == 0) Messung.Messwerte.Clear();
            foreach (Messwert m in auswahl) Messung.Messwerte.Remove(m);
            Zähler();
        }

        /// <summary>
        /// Checked after every key release, so the box turns red as soon as its text stops being a
        /// number and white again once it parses.
        /// </summary>
        private void TextBox_KeyUp(object sender, System.Windows.Input.KeyEventArgs e) =>
            TextBoxEingabe.Background = Zahl(TextBoxEingabe.Text) == null ? System.Windows.Media.Brushes.Red : System.Windows.Media.Brushes.White;

        private void TextBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter and Escape act like the Ok and Abbruch buttons, so the number can be confirmed
            // or cancelled without leaving the box.
            if (e.Key == Key.Enter) ButtonOk_Click(sender, e);
            else if (e.Key == Key.Escape) ButtonAbbruch_Click(sender, e);
        }

        /// <summary>
        /// Setting Handled cancels the focus change: while the box is open and its text is not a
        /// number, focus may only move to Abbruch.
        /// </summary>
        private void TextBox_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e) =>
            e.Handled = CanvasEingabe.IsVisible && Zahl(TextBoxEingabe.Text) == null && e.NewFocus != ButtonAbbruch;

        /// <summary>
        /// Preview focus events tunnel from the window down, so this runs before the text box
        /// handler; when it blocks a move the box's handler is skipped. Together they let focus
        /// leave an open box only for Abbruch, or for Ok when the text is a number.
        /// </summary>
        private void MainWin_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e) =>
            e.Handled = CanvasEingabe.IsVisible && e.OldFocus == TextBoxEingabe && e.NewFocus != ButtonOk && e.NewFocus != ButtonAbbruch;

        // Messwertliste
        private void DataGrid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // ContainerFromElement finds the row that holds the clicked cell; clicks outside any
            // row or on an unselected row go on to the grid's normal selection.
            if (ItemsControl.ContainerFromElement(DataGrid, (DependencyObject)e.OriginalSource) is DataGridRow zeile && zeile.IsSelected)
            {
                // Clicking a selected row unselects it, and Handled stops the grid from selecting
                // it again in its own handling of the same click.
                zeile.IsSelected = false;
                e.Handled = true;
            }
        }

        private void DataGrid_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Shows the values of the row that is selected after the click; with several rows
            // selected, SelectedItem gives only one of them.
            if (DataGrid.SelectedItem is Messwert m) Anzeigen(m);
        }

        /// <summary>
        /// Handling the event stops the window from bouncing when a touch scroll reaches the end of
        /// the list.
        /// </summary>
        private void DataGrid_ManipulationBoundaryFeedback(object sender, ManipulationBoundaryFeedbackEventArgs e) => e.Handled = true;

        private void ButtonPfeilRechts_Click(object sender, RoutedEventArgs e) => Blättern(1);
        private void ButtonPfeilLinks_Click(object sender, RoutedEventArgs e) => Blättern(-1);

        private void Blättern(int richtung)
        {
            // With no selection SelectedIndex is -1, so forward selects the first row and back
            // lands on -2 and returns; at either end the selection stays.
            int zeile = DataGrid.SelectedIndex + richtung;
            if (zeile < 0 || zeile >= DataGrid.Items.Count) return;
            DataGrid.SelectedIndex = zeile;
            DataGrid.ScrollIntoView(DataGrid.SelectedItem);
        }

        /// <summary>
        /// Clicking an empty area of the title bar, the value area or a menu bar clears the grid
        /// selection, which also makes Paar and Abbruch fall back to their no-selection cases.
        /// </summary>
        private void Canvas_MouseDown(object sender, MouseButtonEventArgs e) => DataGrid.UnselectAll();

        /// <summary>Wählt die letzte Zeile; behandelt, damit die Leinwand darunter die Auswahl nicht wieder aufhebt.</summary>
        private void OberhalbDatagrid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            // With an empty list nothing is selected, yet the event stays handled.
            if (Messung.Messwerte.LastOrDefault() is Messwert m)
            {
                DataGrid.SelectedItem = m;
                Anzeigen(m);
            }
        }

        private void ButtonDistanzberechnung_Click(object sender, RoutedEventArgs e) => Paar(Messung.Distanz);
        private void ButtonSymmetrieberechnung_Click(object sender, RoutedEventArgs e) => Paar(Messung.Symmetrie);

        /// <summary>Rechnet mit den zwei gewählten Zeilen, sonst mit den letzten zwei.</summary>
        private void Paar(Func<Messwert, Messwert, Messwert> rechnen)
        {
            // Exactly two selected rows are used in the order SelectedItems returns them;
            // otherwise the last two rows are taken, e.g. rows 4 and 5 of five. With one row
            // Skip(-1) returns that single row, and with none the list is empty.
            var zeilen = (DataGrid.SelectedItems.Count == 2 ? DataGrid.SelectedItems.Cast<Messwert>() : Messung.Messwerte.Skip(Messung.Messwerte.Count - 2)).ToList();
            // Fewer than two rows do nothing, and the result passes through Liste, so a full list
            // is reported like any other measurement.
            if (zeilen.Count == 2) Liste(() => rechnen(zeilen[0], zeilen[1]));
        }

        private void ButtonAutoDistanz_Click(object sender, RoutedEventArgs e)
        {
            Messung.AutoDistanz = !Messung.AutoDistanz;
            Beschriftung();
        }

        private void ButtonAutoKette_Click(object sender, RoutedEventArgs e)
        {
            Messung.AutoKette = !Messung.AutoKette;
            Beschriftung();
        }

        private void ButtonNullpunkte_Click(object sender, RoutedEventArgs e)
        {
            // Cycles through the zero points and back to the first after the last; Nullpunkte must
            // not be empty, since % 0 throws.
            Messung.AktiverNullpunkt = (Messung.AktiverNullpunkt + 1) % Messung.Nullpunkte.Length;
            Beschriftung();
        }

        private void ButtonNullpunktLetzterMesswert_Click(object sender, RoutedEventArgs e) => Messung.NullpunktLetzterMesswert();
        private void ButtonBohrungMittePositionsanzeige_Click(object sender, RoutedEventArgs e) => Messung.NullpunktBohrungMitte();

        private void LabelUnit_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // The unit flag lives in Messung, and Beschriftung then shows "inch" or "mm" in this
            // very label.
            Messung.Zoll = !Messung.Zoll;
            Beschriftung();
            // Neu erzeugte Spalten lesen die umgerechneten Werte im Format der Einheit.
            DataGrid.AutoGenerateColumns = false;
            // Switching generation back on rebuilds the columns, so the AutoGeneratingColumn
            // handler in the constructor runs again with the new Messung.Format.
            DataGrid.AutoGenerateColumns = true;
        }

        /// <summary>
        /// Returns true when there are no rows and shows the message in that case, so each caller
        /// only continues with at least one row.
        /// </summary>
        private bool Leer()
        {
            if (Messung.Messwerte.Count == 0) Meldung(LblMsgKeinSpeichern);
            return Messung.Messwerte.Count == 0;
        }

        private void ButtonProg_Click(object sender, RoutedEventArgs e)
        {
            // Clicking while a program exists only deletes it; with no program it offers to build
            // one from the current rows.
            if (Messung.Programm.Count > 0) Messung.Programm.Clear();
            else if (!Leer() && Meldung(LblMsgProgAusMesswerten, true))
            {
                // After a successful build the function Messung reports as current is started at
                // once; a false result means too many steps.
                if (Messung.ProgrammAusMesswerten()) Starte(Messung.Funktion);
                else Meldung(LblMsgZuVieleProgSchritte);
            }
            // Runs on every path, so the step counter in the title bar appears or disappears
            // together with the program.
            Zähler();
        }

        private void ButtonSaveTxt_Click(object sender, RoutedEventArgs e)
        {
            if (!Leer()) Speichern("Text|*.txt", datei => System.IO.File.WriteAllText(datei, Messung.Text()));
        }

        private void ButtonSavePDF_Click(object sender, RoutedEventArgs e)
        {
            // The PDF gets the caption of LblTxtMesswerte as its heading text; writing errors end
            // in the same message as for text files.
            if (!Leer()) Speichern("PDF|*.pdf", datei => Messung.Pdf(datei, LblTxtMesswerte.Content.ToString()));
        }

        private void ButtonDatenübertragung_Click(object sender, RoutedEventArgs e)
        {
            // Sends the same text the text export writes, one Senden call per line, so each line
            // also lands in the command log when logging is on.
            if (!Leer() && Meldung(LblMsgAlleMesswerteSenden, true))
                foreach (string zeile in Messung.Text().Split(new[] { Environment.NewLine }, StringSplitOptions.None)) Senden(zeile);
        }
    }
}
