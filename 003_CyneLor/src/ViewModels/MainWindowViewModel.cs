/*
 * Drives the main window of a tool that builds a list of page ranges from opened files, edits it,
 * and hands it to merge or split save dialogs. Entries come from the open dialog, dropped files
 * and command-line arguments, each with its own rotation, and can be reordered, sorted, split,
 * trimmed, rotated and deleted. The constructor binds every button and key command to a handler
 * that edits MainListModel. The list's selection drives ShowPDF, which fetches the entry's
 * document with Cache.Get and sets the current page, rotation angle and page bounds.
 * listBoxSelectionChangedFlag and currentPageChangedFlag are cleared around bulk changes so the
 * selection and page-text handlers stay quiet until the change is done. OnWindowLoaded must run
 * before the save, property and about commands, because it initializes the PDF library and creates
 * PropertyModel; OnWindowClosing writes the window, zoom and list values back to Si.
 */
using CyneLor.Behavior;
using CyneLor.Common.Command;
using CyneLor.Common.Core;
using static CyneLor.Common.Core.Enums;
using CyneLor.Model;
using NLog;
using NLog.Config;
using NLog.Targets;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

using Patagames.Pdf.Enums;
using Patagames.Pdf.Net;
using Patagames.Pdf.Net.Controls.Wpf;

using static CyneLor.Behavior.DragDropBehavior;

namespace CyneLor.ViewModels
{
    public class MainWindowViewModel : BindableBase
    {
        /// <summary>
        /// Shared by all instances and obtained when the class is first used, which is before
        /// OnWindowLoaded assigns LogManager.Configuration; NLog re-applies a newly assigned
        /// configuration to loggers that already exist, so this logger reaches the log file target
        /// from that point on.
        /// </summary>
        static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Opens files for OnOpen, OnSendTo and OnItemDropped, which read the opened entries back
        /// from its MainList and copy them into MainListModel; OnItemDropped replaces that MainList
        /// with an empty collection before each use.
        /// </summary>
        private readonly FileFactory filefactory = new FileFactory();

        /// <summary>
        /// The same instance is handed to SecurityDialogViewModel in the constructor, and its
        /// Security value is what both save dialogs receive, so settings made in that dialog reach
        /// the save; ResetItems clears it when the list is emptied.
        /// </summary>
        private readonly SecurityModel SecurityModel;

        /// <summary>
        /// Not readonly because it is created at the end of OnWindowLoaded, not in the constructor;
        /// until then it is null, and the save and about handlers that dereference it fall into
        /// their catch blocks.
        /// </summary>
        private PropertyModel PropertyModel;


        /// <summary>
        /// While false, CurrentPageTextChanged returns at once. Open, send-to, split-all and
        /// selection handling clear it while they set CanvasCurrentPage and call ShowPDF
        /// themselves, and CurrentPageTextChanged holds it false while it runs, so a page change is
        /// not rendered twice or re-entered.
        /// </summary>
        private bool currentPageChangedFlag = true;
        /// <summary>
        /// true means the next OnSort sorts descending; every sort flips it, so clicks alternate
        /// descending, ascending, descending.
        /// </summary>
        public bool sort_asc = true;

        /// <summary>
        /// The entry ShowPDF last rendered; both ShowPDF overloads copy SelectedItem into it before
        /// reading its path and page range.
        /// </summary>
        private ListModel selectedList;
        /// <summary>
        /// While false, OnListBoxSelectionChanged does nothing. OnOpen and OnClickSplitAll clear it
        /// while they replace entries and selection, and render the result themselves before
        /// setting it back to true.
        /// </summary>
        public bool listBoxSelectionChangedFlag = true;

        public DelegateCommand OpenButtonClick { get; }
        public DelegateCommand MergeSaveButtonClick { get; }
        public DelegateCommand SplitSaveButtonClick { get; }
        public DelegateCommand PropertyButtonClick { get; }
        public DelegateCommand SecurityButtonClick { get; }
        public DelegateCommand HelpButtonClick { get; }
        public DelegateCommand AboutButtonClick { get; }
        public DelegateCommand LangButtonClick { get; }
        public DelegateCommand SplitButtonClick { get; }
        public DelegateCommand SplitAllButtonClick { get; }
        public DelegateCommand ExtractButtonClick { get; }
        public DelegateCommand RightRotateButtonClick { get; }
        public DelegateCommand LeftRotateButtonClick { get; }
        public DelegateCommand DeleteButtonClick { get; }
        public DelegateCommand DeleteAllButtonClick { get; }
        public DelegateCommand UpButtonClick { get; }
        public DelegateCommand DownButtonClick { get; }
        public DelegateCommand SortButtonClick { get; }
        public DelegateCommand ReverseButtonClick { get; }
        public DelegateCommand BackPageStopButtonClick { get; }
        public DelegateCommand BackPageButtonClick { get; }
        public DelegateCommand ForwardPageStopButtonClick { get; }
        public DelegateCommand ForwardPageButtonClick { get; }

        public DelegateCommand<TextCompositionEventArgs> StartPreviewTextInput { get; }
        public DelegateCommand<TextCompositionEventArgs> EndPreviewTextInput { get; }

        public DelegateCommand ExpanderExpanded { get; }
        public DelegateCommand PDFCanvasLoaded { get; }
        public DelegateCommand WindowClosing { get; }
        public DelegateCommand WindowLoaded { get; }
        public DelegateCommand WindowInitializedCommand { get; }


        public ICommand ListBoxSelectionChanged { get; }
        public ICommand PageTextBoxTargetUpdated { get; }
        public ICommand DropCommand { get; }
        public ICommand PreviewKeyDownCommand { get; }


        private readonly SaveMergeDialogViewModel SaveMergeDialogViewModel;
        private readonly SaveSplitDialogViewModel SaveSplitDialogViewModel;
        private readonly MessageOK2DialogViewModel MessageOK2DialogViewModel;
        private readonly SecurityDialogViewModel SecurityDialogViewModel;
        private readonly LicenseDialogViewModel LicenseDialogViewModel;
        private readonly AboutWindowViewModel AboutWindowViewModel;
        private PropertyDialogViewModel PropertyDialogViewModel;
        private WindowState _windowState;
        public WindowState WindowState
        {
            get { return _windowState; }
            set { SetProperty(ref _windowState, value); }
        }
        private int _SelectedIndex;
        public int SelectedIndex
        {
            get { return _SelectedIndex; }
            set { SetProperty(ref _SelectedIndex, value); }
        }

        private string _SelectPdfVersion;
        public string SelectPdfVersion
        {
            get { return _SelectPdfVersion; }
            set { SetProperty(ref _SelectPdfVersion, value); }
        }

        private ObservableCollection<ListModel> _MainListModel = new ObservableCollection<ListModel>();
        public ObservableCollection<ListModel> MainListModel
        {
            get { return _MainListModel; }
            set { SetProperty(ref _MainListModel, value); }
        }

        private ListModel _SelectedItem;
        public ListModel SelectedItem
        {
            get { return _SelectedItem; }
            set { SetProperty(ref _SelectedItem, value); }
        }

        private ObservableCollection<object> _SelectedItems = new ObservableCollection<object>();
        public ObservableCollection<object> SelectedItems
        {
            get { return _SelectedItems; }
            set { SetProperty(ref _SelectedItems, value); }
        }

        private string _Lang = Si.Language;
        public string Lang
        {
            get { return _Lang; }
            set { SetProperty(ref _Lang, value); }
        }

        private string _Title = "CyneLor";
        public string Title
        {
            get { return _Title; }
            set { SetProperty(ref _Title, value); }
        }

        private int _Height = 800;
        public int  Height
        {
            get { return _Height; }
            set { SetProperty(ref _Height, value); }
        }

        private int _Width = 800;
        public int Width
        {
            get { return _Width; }
            set { SetProperty(ref _Width, value); }
        }

        /// <summary>
        /// Top and Left start at -10000, and OnWindowLoaded replaces them with either the stored
        /// position or a position centered on the primary screen.
        /// </summary>
        private int _Top = -10000;
        public int Top
        {
            get { return _Top; }
            set { SetProperty(ref _Top, value); }
        }

        private int _Left = -10000;
        public int Left
        {
            get { return _Left; }
            set { SetProperty(ref _Left, value); }
        }

        /// <summary>
        /// Field initializers run before the constructor body, so this and _Sort read Cmn.Resource
        /// before SetUILanguage is called; the null-conditional chain yields an empty string when
        /// there is no dictionary or no such key.
        /// </summary>
        private string _TitleSub = Cmn.Resource?["TitleSub"]?.ToString() ?? string.Empty;
        public string TitleSub { get { return _TitleSub; } }

        /// <summary>
        /// OpenFileDialog filter syntax: alternating label and pattern parts separated by '|',
        /// patterns within one part separated by ';'. The first pair accepts every supported
        /// extension at once.
        /// </summary>
        private string _FileExtension = @"All supported files |*.pdf;*.jpg;*.jpeg;*.png;*.bmp;*.gif;*.tiff|PDF file (*.pdf)|*.pdf|Image Files (*.jpg;*.jpeg;*.png;*.bmp;*.gif;*.tiff)|*.jpg;*.jpeg;*.png;*.bmp;*.gif;*.tiff";
        public string FileExtension { get { return _FileExtension; } }

        private double _ViewerRotationAngle;
        public double ViewerRotationAngle
        {
            get { return _ViewerRotationAngle; }
            set { SetProperty(ref _ViewerRotationAngle, value); }
        }

        public int PageIndex { get; set; }
        public PageRotate PageRotation { get; set; }

        /// <summary>
        /// Starts empty and nothing in this class assigns it; SplitList copies it into the Page of
        /// both entries it creates.
        /// </summary>
        private string _Page = string.Empty;
        public string Page { get { return _Page; } }

        /// <summary>
        /// Holds one of the Sort, Sort_Up or Sort_Down resource strings; OnSort switches between
        /// the latter two, ResetItems restores Sort, and OnLanguage translates whichever one is
        /// current by matching the text.
        /// </summary>
        private string _Sort = Cmn.Resource?["Sort"]?.ToString() ?? string.Empty;
        public string Sort
        {
            get { return _Sort; }
            set { SetProperty(ref _Sort, value); }
        }

        private Visibility _LicenseWindowVisibility;
        public Visibility LicenseWindowVisibility
        {
            get { return _LicenseWindowVisibility; }
            set { SetProperty(ref _LicenseWindowVisibility, value); }
        }
        private string _LaBox;
        public string LaBox
        {
            get { return _LaBox; }
            set { SetProperty(ref _LaBox, value); }
        }
        private string _StatusLabel;
        public string StatusLabel
        {
            get { return _StatusLabel; }
            set { SetProperty(ref _StatusLabel, value); }
        }
        /// <summary>
        /// 1-based page number as text, e.g. "5" while PDFCurrentIndex is 4. Assigning it is how
        /// the page navigation handlers move the view: the bound text update reaches
        /// CurrentPageTextChanged through PageTextBoxTargetUpdated.
        /// </summary>
        private string _CanvasStartPage;
        public string CanvasStartPage
        {
            get { return _CanvasStartPage; }
            set { SetProperty(ref _CanvasStartPage, value); }
        }
        private string _CanvasEndPage;
        public string CanvasEndPage
        {
            get { return _CanvasEndPage; }
            set { SetProperty(ref _CanvasEndPage, value); }
        }
        private string _CanvasCurrentPage;
        public string CanvasCurrentPage
        {
            get { return _CanvasCurrentPage; }
            set { SetProperty(ref _CanvasCurrentPage, value); }
        }
        private int _SliderMin;
        public int SliderMin
        {
            get { return _SliderMin; }
            set { SetProperty(ref _SliderMin, value); }
        }
        private int _SliderMax;
        public int SliderMax
        {
            get { return _SliderMax; }
            set { SetProperty(ref _SliderMax, value); }
        }
        private SolidColorBrush _StatusForeground;
        public SolidColorBrush StatusForeground
        {
            get { return _StatusForeground; }
            set { SetProperty(ref _StatusForeground, value); }
        }
        private bool _ActivateButtonIsEnable;
        public bool ActivateButtonIsEnable
        {
            get { return _ActivateButtonIsEnable; }
            set { SetProperty(ref _ActivateButtonIsEnable, value); }
        }
        private bool _DeactivateButtonIsEnable;
        public bool DeactivateButtonIsEnable
        {
            get { return _DeactivateButtonIsEnable; }
            set { SetProperty(ref _DeactivateButtonIsEnable, value); }
        }
        private bool _ConnectionCheckButtonIsEnable;
        public bool ConnectionCheckButtonIsEnable
        {
            get { return _ConnectionCheckButtonIsEnable; }
            set { SetProperty(ref _ConnectionCheckButtonIsEnable, value); }
        }
        private bool _CompactListIsCheck;
        public bool CompactListIsCheck
        {
            get { return _CompactListIsCheck; }
            set { SetProperty(ref _CompactListIsCheck, value); }
        }

        private Visibility _lDesc09Visbility;
        public Visibility lDesc09Visbility
        {
            get { return _lDesc09Visbility; }
            set { SetProperty(ref _lDesc09Visbility, value); }
        }

        private bool _ResetSettings = false;
        public bool ResetSettings
        {
            get { return _ResetSettings; }
            set { SetProperty(ref _ResetSettings, value); }
        }

        private bool _IsActivateSubWindow;
        public bool IsActivateSubWindow
        {
            get { return _IsActivateSubWindow; }
            set { SetProperty(ref _IsActivateSubWindow, value); }
        }

        /// <summary>
        /// The extract range fields; OnExpanderExpanded and OnListBoxSelectionChanged fill them
        /// from the selected entry, and OnClickExtract reads them back as digit-only text.
        /// </summary>
        private string _StartPageText;
        public string StartPageText
        {
            get { return _StartPageText; }
            set { SetProperty(ref _StartPageText, value); }
        }

        private string _EndPageText;
        public string EndPageText
        {
            get { return _EndPageText; }
            set { SetProperty(ref _EndPageText, value); }
        }

        /// <summary>
        /// ShowPDF sets MinPageCount and MaxPageCount to the shown entry's StartPage and EndPage,
        /// so for an entry covering pages 3 to 7 they become 3 and 7; both start at 1.
        /// </summary>
        private int _MinPageCount = 1;
        public int MinPageCount
        {
            get { return _MinPageCount; }
            set { SetProperty(ref _MinPageCount, value); }
        }

        private int _MaxPageCount = 1;
        public int MaxPageCount
        {
            get { return _MaxPageCount; }
            set { SetProperty(ref _MaxPageCount, value); }
        }

        /// <summary>
        /// 0-based page index within the whole document, not within the entry: page 5 of the file
        /// is 4 even when the entry starts at page 3.
        /// </summary>
        private int _PDFCurrentIndex;
        public int PDFCurrentIndex
        {
            get { return _PDFCurrentIndex; }
            set { SetProperty(ref _PDFCurrentIndex, value); }
        }

        private float _PDFCanvasZoom;
        public float PDFCanvasZoom
        {
            get { return _PDFCanvasZoom; }
            set { SetProperty(ref _PDFCanvasZoom, value); }
        }

        private SizeModes _PDFCanvasSizeMode;
        public SizeModes PDFCanvasSizeMode
        {
            get { return _PDFCanvasSizeMode; }
            set { SetProperty(ref _PDFCanvasSizeMode, value); }
        }

        public PdfDocument PDFDocument
        {
            get { return _PDFDocument; }
            set { SetProperty(ref _PDFDocument, value); }
        }
        private PdfDocument _PDFDocument;

        public ListModel SelectedFile
        {
            get { return _selectedFile; }
            set
            {
                SetProperty(ref _selectedFile, value);
            }
        }
        private ListModel _selectedFile;

        private bool _IsListBoxFocused;
        public bool IsListBoxFocused
        {
            get => _IsListBoxFocused;
            set
            {
                SetProperty(ref _IsListBoxFocused, value);
            }
        }

        /// <summary>
        /// The item the list should scroll to, set to the last element of SelectedItems after
        /// edits. OnClickDown sets it to null first, so the following assignment is a change even
        /// when the same item is still last.
        /// </summary>
        private ListModel? _itemToScroll = null;
        public ListModel? ItemToScroll
        {
            get { return _itemToScroll; }
            set
            {
                SetProperty(ref _itemToScroll, value);
            }
        }

        private double _PDFCanvasWidth;
        public double PDFCanvasWidth
        {
            get { return _PDFCanvasWidth; }
            set { SetProperty(ref _PDFCanvasWidth, value); }
        }

        private double _PDFCanvasHeight;
        public double PDFCanvasHeight
        {
            get { return _PDFCanvasHeight; }
            set { SetProperty(ref _PDFCanvasHeight, value); }
        }

        private double _PDFCanvasViewportWidth;
        public double PDFCanvasViewportWidth
        {
            get { return _PDFCanvasViewportWidth; }
            set { SetProperty(ref _PDFCanvasViewportWidth, value); }
        }

        private double _PDFCanvasViewportHeight;
        public double PDFCanvasViewportHeight
        {
            get { return _PDFCanvasViewportHeight; }
            set { SetProperty(ref _PDFCanvasViewportHeight, value); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MainWindowViewModel"/> class.
        /// </summary>
        public MainWindowViewModel()
        {
            // Called before the StatusLabel resource read on the next line; the field initializers
            // above have already read Cmn.Resource by this point.
            SetUILanguage(Si.Language);
            StatusLabel = Cmn.Resource?["LicenseDEACK"]?.ToString() ?? string.Empty;
            ActivateButtonIsEnable = true;
            DeactivateButtonIsEnable = true;
            ConnectionCheckButtonIsEnable = true;
            StatusForeground = Brushes.Black;

            // Each parameterless command wraps one handler in a lambda; several handlers are async
            // void, so the command returns as soon as the handler reaches its first await.
            OpenButtonClick = new DelegateCommand(() => OnOpen());
            MergeSaveButtonClick = new DelegateCommand(() => OnClickSave());
            SplitSaveButtonClick = new DelegateCommand(() => OnClickSplitSave());
            PropertyButtonClick = new DelegateCommand(() => OnDocumentProperty());
            SecurityButtonClick = new DelegateCommand(() => OnSecurity());
            HelpButtonClick = new DelegateCommand(() => OnHelp());
            AboutButtonClick = new DelegateCommand(() => OnAbout());
            LangButtonClick = new DelegateCommand(() => OnLanguage());
            SplitButtonClick = new DelegateCommand(() => OnClickSplit());
            SplitAllButtonClick = new DelegateCommand(() => OnClickSplitAll());
            ExtractButtonClick = new DelegateCommand(() => OnClickExtract());
            LeftRotateButtonClick = new DelegateCommand(() => OnClickLeft());
            RightRotateButtonClick = new DelegateCommand(() => OnClickRight());
            DeleteButtonClick = new DelegateCommand(() => OnClickDelete());
            DeleteAllButtonClick = new DelegateCommand(() => OnClickDeleteAll());
            UpButtonClick = new DelegateCommand(() => OnClickUp());
            DownButtonClick = new DelegateCommand(() => OnClickDown());
            SortButtonClick = new DelegateCommand(() => OnSort());
            ReverseButtonClick = new DelegateCommand(() => OnReverse());
            BackPageStopButtonClick = new DelegateCommand(() => OnBackPageStop());
            BackPageButtonClick = new DelegateCommand(() => OnBackPage());
            ForwardPageStopButtonClick = new DelegateCommand(() => OnForwardPageStop());
            ForwardPageButtonClick = new DelegateCommand(() => OnForwardPage());
            ExpanderExpanded = new DelegateCommand(() => OnExpanderExpanded());
            PDFCanvasLoaded = new DelegateCommand(() => OnPDFCanvasLoaded());
            WindowClosing = new DelegateCommand(() => OnWindowClosing());
            WindowLoaded = new DelegateCommand(() => OnWindowLoaded());

            // These commands receive the event arguments so the handlers can set Handled and block
            // the typed text.
            StartPreviewTextInput = new DelegateCommand<TextCompositionEventArgs>(OnStartPreviewTextInput);
            EndPreviewTextInput = new DelegateCommand<TextCompositionEventArgs>(OnEndPreviewTextInput);
            ListBoxSelectionChanged = new DelegateCommand(OnListBoxSelectionChanged);
            PageTextBoxTargetUpdated = new RelayCommand<DataTransferEventArgs>(OnPageTextBoxTargetUpdated);
            // DropParameter carries either Files for an external file drop or Source for an item
            // dragged within the list, plus the target InsertIndex that OnItemDropped adjusts.
            DropCommand = new RelayCommand<DropParameter>(OnItemDropped);
            PreviewKeyDownCommand = new RelayCommand<KeyEventArgs>(OnWindowPreviewKeyDown);

            // These dialog view models are created once and reused for every opening;
            // PropertyDialogViewModel is the exception and is created in OnWindowLoaded together
            // with PropertyModel.
            this.SaveMergeDialogViewModel = new SaveMergeDialogViewModel();
            this.SaveSplitDialogViewModel = new SaveSplitDialogViewModel();
            this.MessageOK2DialogViewModel = new MessageOK2DialogViewModel();
            this.LicenseDialogViewModel = new LicenseDialogViewModel();
            this.AboutWindowViewModel = new AboutWindowViewModel();
            
            // Created before the dialog view model so the dialog and the save handlers share this
            // one SecurityModel object.
            this.SecurityModel = new SecurityModel();
            this.SecurityDialogViewModel = new SecurityDialogViewModel(this.SecurityModel);
        }

        /// <summary>
        /// All steps sit in one try. If any throws, the catch logs it and falls back to an 800x600
        /// window at zoom 1 in FitToSize mode, and every later step is skipped, including the
        /// license load and the creation of PropertyModel and PropertyDialogViewModel.
        /// </summary>
        public void OnWindowLoaded()
        {
            try
            {
                // ライブラリ初期化
                Patagames.Pdf.Net.PdfCommon.Initialize(Cmn.NSPCODE);

                // log設定
                LoggingConfiguration logconfig = new LoggingConfiguration();
                // The specialfolder layout renderer resolves ApplicationData to the user's roaming
                // application data folder, so the log lands in CyneLor\Logs\log.txt there; the
                // rule on the next line routes every level from Debug through Fatal to it.
                var logfile = new FileTarget("logfile")
                {
                    FileName = "${specialfolder:folder=ApplicationData}/CyneLor/Logs/log.txt",
                };
                logconfig.AddRule(NLog.LogLevel.Debug, NLog.LogLevel.Fatal, logfile);
                LogManager.Configuration = logconfig;

                // ClearRegData runs before any of the Si window values below are read;
                // Si.ResetSettings is set back to false further down, so the clear happens at one
                // load only.
                if (Si.ResetSettings)
                {
                    new RegistryOperation().ClearRegData();
                }

                Width = (int)Si.MainWindowWidth;
                Height = (int)Si.MainWindowHeight;
                // The stored position is used only when IsWindowOnScreen accepts the stored Left
                // and Top with the current size; otherwise the window is centered on the primary
                // screen.
                if (WindowsOP.IsWindowOnScreen(Si.MainWindowLeft, Si.MainWindowTop, Width, Height))
                {
                    Left = (int)Si.MainWindowLeft;
                    Top = (int)Si.MainWindowTop;
                }
                else
                {
                    // ウィンドウの初期サイズを設定
                    double screenWidth = SystemParameters.PrimaryScreenWidth;
                    double screenHeight = SystemParameters.PrimaryScreenHeight;
                    // Centering example: on a 1920x1080 primary screen with an 800x800 window,
                    // Left = (1920 - 800) / 2 = 560 and Top = (1080 - 800) / 2 = 140.
                    Left = (int)((screenWidth - Width) / 2);
                    Top = (int)((screenHeight - Height) / 2);
                }
                // バージョン情報
                System.Version? ver = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
                if (ver == null)
                {
                    ver = new System.Version(1, 0, 0, 0);
                }
                var version = "Ver " + ver.Major + "." + ver.Minor + "." + ver.Build;
                logger.Info("***** CyneLor " + version + ": " + "Start application. *****");

                // 言語
                Lang = Internationalization.SetUILanguage();
                // ズーム
                float zoom;
                // A stored zoom of 0 counts as no value and becomes 1; the size mode is set to
                // Zoom before the zoom value so the stored factor applies.
                if (Si.Zoom != 0)
                {
                    zoom = Si.Zoom;
                }
                else
                {
                    zoom = 1f;
                }
                PDFCanvasSizeMode = SizeModes.Zoom;
                PDFCanvasZoom = zoom;

                // 選択リストコンパクト表示
                CompactListIsCheck = Si.CompactListCheckbox;
                if (Si.CompactListCheckbox == true)
                {
                    CompactListIsCheck = false;
                }
                else
                {
                    CompactListIsCheck = true;
                }

                // Cleared here after a reset has run, and OnWindowClosing clears it again when
                // writing the other values back.
                Si.ResetSettings = false;

                // Copies the two save dialog options into SaveParameter; OnWindowClosing copies
                // them back to Si.
                SaveParameter.openPdf = Si.check_merged_open;
                SaveParameter.rasterize = Si.check_raster;

                // ライセンス
                LicenseDialogViewModel.LicenseLoad();
                // Chosen only after LicenseLoad has returned: the Title resource when Li.la is
                // true, TitleSub otherwise. OnAbout and OnLanguage use the same expression.
                Title = Li.la ? Cmn.Resource?["Title"]?.ToString() ?? string.Empty : Cmn.Resource?["TitleSub"]?.ToString() ?? string.Empty;
                // Created last, so they exist only if every earlier step succeeded.
                this.PropertyModel = new PropertyModel();
                PropertyDialogViewModel = new PropertyDialogViewModel(this.PropertyModel);
            }
            catch (Exception ex)
            {
                logger.Error("OnLoaded() : " + ex.Message);
                Width = 800;
                Height = 600;
                PDFCanvasZoom = 1f;
                PDFCanvasSizeMode = SizeModes.FitToSize;
            }
        }
        public void OnWindowClosing()
        {
            // Size is stored only in the Normal state, so a maximized or minimized window does not
            // overwrite the stored restore size; position, zoom, language and list values are
            // stored in every state.
            if (WindowState == WindowState.Normal)
            {
                Si.MainWindowWidth = Width;
                Si.MainWindowHeight = Height;
            }
            Si.Zoom = PDFCanvasZoom;
            Si.ZoomSizeMode = (int)PDFCanvasSizeMode;
            Si.Language = Lang;
            Si.CompactListCheckbox = CompactListIsCheck;
            Si.check_merged_open = SaveParameter.openPdf;
            Si.check_raster = SaveParameter.rasterize;
            Si.MainWindowTop = Top;
            Si.MainWindowLeft = Left;
            Si.ResetSettings = false;
            logger.Info("***** OnClosing() : End application. *****");
        }

        /// <summary>
        /// Open関連
        /// </summary>
        async public void OnOpen()
        {
            // Shows a multi-select open dialog, opens the chosen files through filefactory,
            // appends its MainList to MainListModel and shows the last chosen file. Cancelling
            // returns before anything changes; exceptions from every step, including the awaited
            // ones, end in the catch below.
            try
            {
                OpenFileDialog ofDialog = new OpenFileDialog();
                ofDialog.FilterIndex = 1;
                ofDialog.Multiselect = true;
                ofDialog.Filter = @"All supported file |*.pdf;*.jpg;*.jpeg;*.png;*.bmp;*.gif;*.tiff|PDF file (*.pdf)|*.pdf|Image Files (*.jpg;*.jpeg;*.png;*.bmp;*.gif;*.tiff)|*.jpg;*.jpeg;*.png;*.bmp;*.gif;*.tiff";

                bool? result = ofDialog.ShowDialog();
                string[] path;
                if (result == true)
                {
                    path = ofDialog.FileNames;
                }
                else
                {
                    return;
                }

                // Only the first chosen path is logged, on success and on failure.
                logger.Info("OnOpen() OpenFile path: " + path[0]);
                var OpenFilesResult = await filefactory.OpenFiles(path);
                if (!(OpenFilesResult))
                {
                    logger.Error("OnOpen() OpenFile failed to open. path: " + path[0]);
                    await MessageOK2DialogViewModel.OpenDialog(Cmn.Resource?["m_FailedOpenFile"]?.ToString() ?? string.Empty);
                }
                else
                {
                    // Entries are added only when the last chosen path is present in Cache after
                    // OpenFiles; otherwise the method returns without changing the list or the
                    // focus.
                    if (!Cache.ContainsKey(path[path.Count() - 1]))
                    {
                        return;
                    }
                    // Both flags are cleared so that setting SelectedItem and CanvasCurrentPage
                    // below does not trigger the selection and page-text handlers; ShowPDF is then
                    // called directly on the last file.
                    currentPageChangedFlag = false;
                    listBoxSelectionChangedFlag = false;
                    foreach (ListModel ml in filefactory.MainList)
                    {
                        MainListModel.Add(ml);
                    }
                    SelectedItem = MainListModel[MainListModel.Count - 1];
                    CanvasCurrentPage = "1";
                    // Index 0 makes ShowPDF use the selected entry's StartPage, so an entry
                    // beginning at page 3 opens on page 3.
                    ShowPDF(path[path.Count() - 1], 0);
                    currentPageChangedFlag = true;
                    listBoxSelectionChangedFlag = true;
                    if (!(SelectedItems == null) && SelectedItems.Count > 0)
                    ItemToScroll = (ListModel)Enumerable.Last(SelectedItems);
                }
                FocusToList();
            }
            catch (Exception e)
            {
                logger.Error(e.Message + ":" + e.ToString());
            }
        }

        /// <summary>
        /// Save関連
        /// </summary>
        async public void OnClickSave()
        {
            try
            {
                // With an empty list a message is shown and no dialog opens.
                if (MainListModel.Count == 0)
                {
                    logger.Warn("OnClick_Save() No item.");
                    await MessageOK2DialogViewModel.OpenDialog(Cmn.Resource?["m_NoItems"]?.ToString() ?? string.Empty);
                    return;
                }

                // IsActivateSubWindow is true for the duration of the OpenSaveDialog call and
                // false again afterwards.
                IsActivateSubWindow = true;
                string savePath;
                // The suggested file name comes from the selected entry, or the first entry when
                // nothing is selected: report.pdf in folder docs becomes docs\report_merged.pdf.
                if (SelectedItem != null)
                {
                    savePath = SelectedItem.FilePath;
                }
                else
                {
                    savePath = MainListModel[0].FilePath;
                }
                // ToList hands the dialog a separate list in the current order; the entries in it
                // are the same ListModel objects as in MainListModel.
                SaveMergeDialogViewModel.OpenSaveDialog(Path.Combine(Path.GetDirectoryName(savePath) ?? string.Empty, Path.GetFileNameWithoutExtension(savePath) + "_merged.pdf"), MainListModel.ToList(), PropertyModel.Property, SecurityModel.Security);
                IsActivateSubWindow = false;
            }
            catch (Exception e)
            {
                logger.Error(e.Message + ":" + e.ToString());
            }
        }

        /// <summary>
        /// 分割保存 (SaveSplitDialog)。既定の保存先は選択行 (なければ先頭行) のファイルのフォルダ。
        /// </summary>
        async public void OnClickSplitSave()
        {
            try
            {
                if (MainListModel.Count == 0)
                {
                    logger.Warn("OnClickSplitSave() No item.");
                    await MessageOK2DialogViewModel.OpenDialog(Cmn.Resource?["m_NoItems"]?.ToString() ?? string.Empty);
                    return;
                }
                // Same source file rule as the merge save, but only the folder is passed, since
                // split output needs a target directory rather than a file name.
                string savePath = (SelectedItem ?? MainListModel[0]).FilePath;
                SaveSplitDialogViewModel.OpenSaveSplitDialog(Path.GetDirectoryName(savePath) ?? string.Empty, MainListModel.ToList(), PropertyModel.Property, SecurityModel.Security);
            }
            catch (Exception e)
            {
                logger.Error(e.Message + ":" + e.ToString());
            }
        }

        /// <summary>
        /// 文書情報
        /// </summary>
        public void OnDocumentProperty()
        {
            try
            {
                // PropertyDialogViewModel is null until OnWindowLoaded has completed, and the
                // resulting exception ends in the catch below.
                logger.Debug("OnProperty");
                PropertyDialogViewModel.OpenDialog();
            }
            catch (Exception e)
            {
                logger.Error(e.Message + ":" + e.ToString());
            }
        }

        /// <summary>
        /// セキュリティ
        /// </summary>
        public void OnSecurity()
        {
            try
            {
                logger.Debug("OnSecurity");
                SecurityDialogViewModel.OpenDialog();
            }
            catch (Exception e)
            {
                logger.Error(e.Message + ":" + e.ToString());
            }
        }

        /// <summary>
        /// ヘルプ
        /// </summary>
        async public void OnHelp()
        {
            try
            {
                logger.Debug("OnHelp");

                // The help file is looked up next to the entry assembly; GetDirectoryName returns
                // null when there is no location, and the not-found message is shown then.
                var exePath = Path.GetDirectoryName(Assembly.GetEntryAssembly()?.Location);
                if ( exePath == null)
                {
                    await MessageOK2DialogViewModel.OpenDialog(Cmn.Resource?["m_HelpFileNotFound"]?.ToString() ?? string.Empty);
                    return;
                }

                // The file name follows the current language code, e.g. Lang "EN" gives
                // help_EN.pdf.
                var helpFileName = "help_" + Lang + ".pdf";
                ProcessStartInfo pdfProcess = new ProcessStartInfo();
                // UseShellExecute makes Windows open the PDF with whatever application is
                // associated with it; FileName is relative and resolved against WorkingDirectory,
                // while the existence check below uses the full combined path.
                pdfProcess.UseShellExecute = true;
                pdfProcess.WorkingDirectory = exePath;
                pdfProcess.FileName = helpFileName;

                if (File.Exists(Path.Combine(exePath, helpFileName)))
                {
                    Process.Start(pdfProcess);
                }
                else
                {
                    await MessageOK2DialogViewModel.OpenDialog(Cmn.Resource?["m_HelpFileNotFound"]?.ToString() ?? string.Empty);
                }
            }
            catch (Exception)
            {
                // Any failure, including one from Process.Start, shows the same not-found message.
                await MessageOK2DialogViewModel.OpenDialog(Cmn.Resource?["m_HelpFileNotFound"]?.ToString() ?? string.Empty);
            }
        }

        /// <summary>
        /// このアプリについて
        /// </summary>
        public async void OnAbout()
        {
            try
            {
                // The title and the Application, Creator and Producer document properties are
                // refreshed only after the awaited about dialog has closed, using the same Li.la
                // choice as OnWindowLoaded. PropertyModel is null if loading failed, and that case
                // ends in the catch.
                await AboutWindowViewModel.OpenDialog();
                logger.Debug("OnAbout");
                Title = Li.la ? Cmn.Resource?["Title"]?.ToString() ?? string.Empty : Cmn.Resource?["TitleSub"]?.ToString() ?? string.Empty;
                PropertyModel.Property.Application = Li.la ? Cmn.Resource?["property_application_PRO"]?.ToString() ?? string.Empty : Cmn.Resource?["property_application_FREE"]?.ToString() ?? string.Empty;
                PropertyModel.Property.Creator = PropertyModel.Property.Application;
                PropertyModel.Property.Producer = PropertyModel.Property.Application;
            }
            catch (Exception e)
            {
                logger.Error(e.Message + ":" + e.ToString());
            }
        }

        /// <summary>
        /// 言語切り替え
        /// </summary>
        public void OnLanguage()
        {
            try
            {
                logger.Debug("OnLanguage");
                // Without a resource dictionary there is nothing to translate, so the language is
                // left as it is.
                if (Cmn.Resource is null)
                {
                    return;
                }
                // The sort label is matched against the dictionary it was taken from, before the switch.
                var oldResource = Cmn.Resource;
                // SetUILanguage with true returns the new language code, which is stored in Lang
                // and later written back to Si.Language by OnWindowClosing.
                Lang = Internationalization.SetUILanguage(Lang, true);
                Title = Li.la ? Cmn.Resource?["Title"]?.ToString() ?? string.Empty : Cmn.Resource?["TitleSub"]?.ToString() ?? string.Empty;
                // Whichever of the three labels Sort matched in the old dictionary is replaced by
                // the same key from the new one; if Sort matches none of them it is left
                // unchanged.
                if (Sort == oldResource["Sort"]?.ToString())
                {
                    Sort = Cmn.Resource?["Sort"]?.ToString() ?? string.Empty;
                }
                else if (Sort == oldResource["Sort_Up"]?.ToString())
                {
                    Sort = Cmn.Resource?["Sort_Up"]?.ToString() ?? string.Empty;
                }
                else if (Sort == oldResource["Sort_Down"]?.ToString())
                {
                    Sort = Cmn.Resource?["Sort_Down"]?.ToString() ?? string.Empty;
                }
            }
            catch (Exception e)
            {
                logger.Error(e.Message + ":" + e.ToString());
            }
        }

        /// <summary>
        /// 分割
        /// </summary>
        public void OnClickSplit()
        {
            try
            {
                // Splits the selected entry so that the page currently shown starts the second
                // part.
                if (SelectedIndex < 0 || MainListModel.Count == 0)
                {
                    return;
                }
                logger.Debug("OnClick_Split");
                // PDFCurrentIndex is 0-based and SplitList expects a 1-based page: viewing page 5
                // (index 4) of an entry covering 3 to 7 gives split = 5, producing 3 to 4 and 5 to
                // 7. When the first page of the entry is shown, SplitList rejects the split and
                // nothing changes.
                var split = PDFCurrentIndex + 1;
                SplitList(SelectedIndex, split);
            }
            catch (Exception e)
            {
                logger.Error(e.Message + ":" + e.ToString());
            }
        }
        /// <summary>
        /// 全ページ分割
        /// </summary>
        public void OnClickSplitAll()
        {
            try
            {
                // Splits the selected entry into one entry per page. Both flags are cleared while
                // the loop runs, and the finally block restores them and renders once; the finally
                // block also runs on the early returns below, so ShowPDF is called even when
                // nothing was split.
                if (SelectedIndex < 0 || SelectedItem is null)
                {
                    return;
                }
                logger.Debug("OnClick_SplitAll");
                listBoxSelectionChangedFlag = false;
                currentPageChangedFlag = false;
                if (SelectedIndex < 0 || SelectedItem == null)
                {
                    return;
                }
                listBoxSelectionChangedFlag = false;
                int rowIndex = SelectedIndex;
                ListModel orgItem = MainListModel[rowIndex];
                int start = int.Parse(orgItem.StartPage);
                int end = int.Parse(orgItem.EndPage);
                // A single-page entry (start equal to end) has nothing to split.
                if(start >= end)
                {
                    return;
                }
                // ページ数だけ分割する

                int targetRow = rowIndex;
                // Each SplitList call leaves SelectedItem on the tail part, which sits at
                // targetRow + 1, so the next call splits that tail. Entry 3 to 6 at row 2: split
                // at 4 gives 3 | 4-6, then split at 5 at row 3 gives 4 | 5-6, then split at 6 at
                // row 4 gives 5 | 6, ending with four single-page entries at rows 2 to 5.
                for (int page = start; page < end; page++)
                {
                    // 分割実行
                    SplitList(targetRow, page + 1);
                    ++targetRow;
                }
                // Index values are renumbered to match the new positions, and the selection
                // returns to the first resulting page at the original row.
                ReSetListIndex();
                SelectedIndex = rowIndex;
                FocusToList();
                ItemToScroll = (ListModel)Enumerable.Last(SelectedItems);
                logger.Info("OnClick_SplitAll() file:" + orgItem.FileName);
            }
            catch (Exception e)
            {
                logger.Error("OnClick_SplitAll() ex:" + e.Message);
            }
            finally
            {
                listBoxSelectionChangedFlag = true;
                currentPageChangedFlag = true;
                ShowPDF();
                logger.Debug("flag_ListBox_Selection_Changed==true. OnClick_SplitAll");
            }
        }

        /// <summary>
        /// 抽出関連（選択ファイル）
        /// </summary>
        private void OnExpanderExpanded()
        {
            // Fills the extract range fields from the selected entry when the extract panel is
            // expanded; with no selection the fields keep their previous text.
            if (SelectedIndex < 0 || SelectedItem == null)
            {
                return;
            }
            StartPageText = SelectedItem.StartPage;
            EndPageText = SelectedItem.EndPage;
            logger.Debug("OnExpanderExpanded");
        }

        private void OnStartPreviewTextInput(TextCompositionEventArgs e)
        {
            // The regular expression matches when the typed text contains a digit; if it contains
            // none, Handled is set and the text is not inserted into the start field.
            e.Handled = !new Regex("[0-9]").IsMatch(e.Text);
        }

        private void OnEndPreviewTextInput(TextCompositionEventArgs e)
        {
            // Same digit-only rule as the start field.
            e.Handled = !new Regex("[0-9]").IsMatch(e.Text);
         }
        /// <summary>
        /// Narrows the selected entry to the page range typed in the extract fields, once the range
        /// has passed the checks below.
        /// </summary>
        public void OnClickExtract()
        {
            StartPageText = StartPageText;
            EndPageText = EndPageText;

            if (SelectedIndex < 0 || SelectedItem == null)
            {
                return;
            }
            var path = SelectedItem.FileName;
            try
            {
                // The range is applied only when both fields are filled, differ from the entry's
                // current range, start is not after end, and the range lies inside the current
                // one. Entry 3 to 9 with input 4 to 6 becomes 4 to 6; input 2 to 6 or 6 to 4 is
                // ignored without a message.
                if (StartPageText != string.Empty && EndPageText != string.Empty && !(int.Parse(SelectedItem.StartPage) == int.Parse(StartPageText) && int.Parse(SelectedItem.EndPage) == int.Parse(EndPageText)))
                {
                    if (int.Parse(StartPageText) <= int.Parse(EndPageText))
                    {
                        if (int.Parse(StartPageText) >= int.Parse(SelectedItem.StartPage) && int.Parse(EndPageText) <= int.Parse(SelectedItem.EndPage))
                        {
                            ExtractList(Convert.ToInt32(StartPageText), Convert.ToInt32(EndPageText));
                            logger.Info("OnClick_Extract() file:" + path);
                            ShowPDF();
                            FocusToList();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // int.Parse throws on digit strings too large for an int, e.g. eleven digits, and
                // that case is logged here with the entry's file name.
                logger.Error("OnClick_SplitAll() file:{0} ex:{1}", path, ex.Message);
            }
        }

        /// <summary>
        ///回転（左）
        /// </summary>
        public void OnClickLeft()
        {
            try
            {
                // Rotation needs at least one entry and a selection; RotateOperation rotates every
                // selected entry, not only SelectedItem.
                if (MainListModel.Count == 0 || SelectedItem == null)
                {
                    return;
                }
                logger.Debug("OnClick_Left");
                RotateOperation(RotateFlip.Left);
            }
            catch (Exception e)
            {
                logger.Error(e.Message + ":" + e.ToString());
            }
        }

        public void OnClickRight()
        {
            try
            {
                // Same guards as the left rotation, turning the other way.
                if (MainListModel.Count == 0 || SelectedItem == null)
                {
                    return;
                }
                logger.Debug("OnClick_Right");
                RotateOperation(RotateFlip.Right);
            }
            catch (Exception e)
            {
                logger.Error(e.Message + ":" + e.ToString());
            }
        }
        
        /// <summary>
        /// 削除
        /// </summary>
        async public void OnClickDelete()
        {
            try
            {
                // Removes every selected entry; Index values are used as positions, so the list is
                // renumbered before they are read.
                if (SelectedIndex < 0 || SelectedItem == null)
                {
                    return;
                }
                logger.Debug("OnClick_Delete");
                // 選択アイテム
                var selectedItems = SelectedItems;

                // 選択アイテムをリストから削除
                List<int> selectindexes = new List<int>();
                ReSetListIndex();
                // 選択アイテムのmodelElementIndexを取得
                foreach (ListModel item in selectedItems)
                {
                    selectindexes.Add(item.Index);
                }
                // Removing from the highest index down keeps the lower indexes valid: with entries
                // 1 and 3 selected in a list of five, removing 3 first leaves entry 1 where it
                // was.
                selectindexes.Sort((a, b) => b - a);
                // After the loop, select holds the last index removed, which is the smallest one,
                // or -1 if the list became empty.
                int select = -1;
                foreach (int modelElementIndex in selectindexes)
                {
                    logger.Info("OnClick_Delete() file:" + MainListModel[modelElementIndex].FileName);
                    MainListModel.RemoveAt(modelElementIndex);
                    if (MainListModel.Count > 0)
                    {
                        select = modelElementIndex;
                    }
                }

                // インデックスを詰める処理
                ReSetListIndex();
                // When the list is empty, the cached documents are disposed through ResetItems and
                // the PDF library is released and initialized again with Cmn.NSPCODE, as at load.
                if (MainListModel.Count() == 0)
                {
                    ResetItems();
                    PdfCommon.Release();
                    // ライブラリ初期化
                    PdfCommon.Initialize(Cmn.NSPCODE);
                }
                // The selection goes to the row that moved into the removed position, or to the
                // row above when the removed entry was last: deleting index 2 of three entries
                // leaves two, so SelectedIndex becomes 1; an emptied list gives -1.
                if (MainListModel.Count > select)
                {
                    SelectedIndex = select;
                }
                else if (MainListModel.Count <= select)
                {
                    SelectedIndex = (select - 1);
                }
                FocusToList();
            }
            catch (Exception e)
            {
                logger.Error("OnClick_Delete() ex:" + e.Message);
                await MessageOK2DialogViewModel.OpenDialog("Error:" + e.Message);
            }
        }

        /// <summary>
        /// 削除
        /// </summary>
        public void OnClickDeleteAll()
        {
            try
            {
                // The release and re-initialization sit in finally, so the PDF library is reset
                // even when clearing or ResetItems throws.
                MainListModel.Clear();
                ResetItems();
                logger.Info("OnClick_DeleteAll() done.");
            }
            catch (Exception e)
            {
                logger.Error("OnClick_DeleteAll() ex:" + e.Message);
            }
            finally
            {
                PdfCommon.Release();
                // ライブラリ初期化
                PdfCommon.Initialize(Cmn.NSPCODE);
            }
        }

        /// <summary>
        /// 順序を上げる
        /// </summary>
        public void OnClickUp()
        {
            try
            {
                // Nothing moves when SelectedIndex is 0.
                if (MainListModel.Count == 0 || SelectedItem == null || SelectedIndex == 0)
                {
                    return;
                }
                // Processing from top to bottom keeps a block of selected entries together: with
                // entries 2 and 3 selected, 2 moves to 1 and then 3 moves to 2. Processing
                // bottom-up would swap 3 with 2 first and undo the block. A selected entry already
                // at index 0 stays there.
                logger.Debug("OnClick_Up");

                // 選択アイテムリストをループ
                foreach (ListModel item in SelectedItems.Cast<ListModel>().OrderBy(i => MainListModel.IndexOf(i)))
                {
                    // ソース構造物の中で選択アイテムのインデックスを取得
                    var src_mei = MainListModel.IndexOf(item);
                    // 先頭アイテムでない場合は移動処理に進む
                    if (src_mei > 0)
                    {
                        MainListModel.Move(src_mei, src_mei - 1);
                    }
                    // 先頭アイテムが選択された場合は何もしない
                }
                if (SelectedItems?.Count > 0)
                {
                    // 選択アイテムまでスクロール
                    ItemToScroll = (ListModel)Enumerable.Last(SelectedItems);
                    FocusToList();
                }
            }
            catch (Exception e)
            {
                logger.Error(e.Message + ":" + e.ToString());
            }
        }

        /// <summary>
        /// 順序を下げる
        /// </summary>
        public void OnClickDown()
        {
            try
            {
                // Returns when nothing is selected or the list is empty.
                if (MainListModel.Count == 0 || SelectedItems.Count == 0 || SelectedIndex + 1 > MainListModel.Count)
                {
                    return;
                }
                // The bottom-up order mirrors OnClickUp: with 4 and 5 selected in a list of eight,
                // 5 moves to 6 first, then 4 moves to 5. An entry already at the last index stays
                // there.
                logger.Debug("OnClick_Down");

                // 選択を下にずらすためにループを逆転させている
                foreach (ListModel item in SelectedItems.Cast<ListModel>().OrderByDescending(i => MainListModel.IndexOf(i)))
                {
                    var src_mei = MainListModel.IndexOf(item);

                    if (src_mei < MainListModel.Count - 1)
                    {
                        MainListModel.Move(src_mei, src_mei + 1);
                    }
                    // 末尾アイテムが選択された場合は何もしない
                }
                ItemToScroll = null;
                if (SelectedItems?.Count > 0)
                {
                    // 選択アイテムまでスクロール
                    ItemToScroll = (ListModel)Enumerable.Last(SelectedItems);
                    FocusToList();
                }
            }
            catch (Exception e)
            {
                logger.Error(e.Message + ":" + e.ToString());
            }
        }

        /// <summary>
        ///  選択文書切り替え
        /// </summary>
        public void OnListBoxSelectionChanged()
        {
            try
            {
                if (MainListModel is null || MainListModel.Count <= 0) {
                    return;
                }
                // Runs only for a real selection while the list handlers are enabled.
                // currentPageChangedFlag stays false while the page fields are filled and ShowPDF
                // runs, so the CanvasCurrentPage change does not reach CurrentPageTextChanged; it
                // is set back to true only on the path that reaches ShowPDF.
                if (SelectedIndex != -1 && listBoxSelectionChangedFlag)
                {
                    currentPageChangedFlag = false;
                    if (SelectedItem != null)
                    {
                        StartPageText = SelectedItem.StartPage;
                        EndPageText = SelectedItem.EndPage;
                        CanvasCurrentPage = SelectedItem.StartPage;
                    }
                    if (MainListModel.Count < 1)
                    {
                        logger.Debug("false!! MainListModel.Count < 1");
                        PDFDocument = null;
                        return;
                    }
                    if (SelectedItem == null)
                    {
                        logger.Debug("false!! SelectedItem == null");
                        return;
                    }
                    logger.Info("ListBox_Selection_Changed() Showpdf(). selectedIndex:{0} SelectedItem.StartPage:{1}", SelectedIndex, SelectedItem.StartPage);
                    ShowPDF();
                    currentPageChangedFlag = true;
                }
                else
                {
                    logger.Debug("false!! SelectedIndex == {0} && flag_ListBox_Selection_Changed=={1}", SelectedIndex, listBoxSelectionChangedFlag);
                }
            }
            catch (Exception e)
            {
                logger.Error(e.Message + ":" + e.ToString());
            }
        }
        /// <summary>
        /// ソート
        /// </summary>
        public void OnSort()
        {
            try
            {
                // Each call flips sort_asc and shows the label for the order just applied.
                if (MainListModel.Count != 0)
                {
                    logger.Debug("OnROnSorteverse");
                    // OrderBy and OrderByDescending are stable, so reversing first means entries
                    // with the same file name and start page end up in the reverse of their
                    // previous relative order.
                    List<ListModel> sortMainListModel = new List<ListModel>();//ソート後の新しいリスト用
                                                                                //逆順にする
                    for (int i = MainListModel.Count - 1; i >= 0; --i)
                    {
                        sortMainListModel.Add(MainListModel[i]);
                    }
                    if (sort_asc == true)
                    {
                        Sort = Cmn.Resource?["Sort_Down"]?.ToString() ?? string.Empty;
                        // StartPage is compared as a number, so page 10 sorts after page 9, not
                        // after page 1; the file name is compared as a string first.
                        sortMainListModel = sortMainListModel.OrderByDescending(x => x.FileName).ThenByDescending(y => int.Parse(y.StartPage)).ToList();
                        sort_asc = false;
                    }
                    else
                    {
                        Sort = Cmn.Resource?["Sort_Up"]?.ToString() ?? string.Empty;
                        sortMainListModel = sortMainListModel.OrderBy(x => x.FileName).ThenBy(y => int.Parse(y.StartPage)).ToList();
                        sort_asc = true;
                    }
                    // The same collection is cleared and refilled rather than replaced, so
                    // anything holding the MainListModel instance keeps seeing the list.
                    MainListModel.Clear();
                    foreach (ListModel ml in sortMainListModel)
                    {
                        MainListModel.Add(ml);
                    }
                    ReSetListIndex();
                }
            }
            catch (Exception e)
            {
                logger.Error(e.Message + ":" + e.ToString());
            }
        }
        /// <summary>
        /// 順番反転
        /// </summary>
        public void OnReverse()
        {
            try
            {
                // Refills the same collection in reverse order and renumbers Index; the selection
                // is not adjusted.
                if (MainListModel.Count == 0)
                {
                    return;
                }
                logger.Debug("OnReverse");
                List<ListModel> reverseMainListModel = new List<ListModel>();
                //逆順にする
                for (int i = MainListModel.Count - 1; i >= 0; --i)
                {
                    reverseMainListModel.Add(MainListModel[i]);
                }
                MainListModel.Clear();
                foreach (ListModel ml in reverseMainListModel)
                {
                    MainListModel.Add(ml);
                }
                ReSetListIndex();
            }
            catch (Exception e)
            {
                logger.Error(e.Message + ":" + e.ToString());
            }
        }

        /// <summary>
        /// 前ページ先頭
        /// </summary>
        private void OnBackPageStop()
        {
            try
            {
                if (string.IsNullOrEmpty(CanvasCurrentPage))
                {
                    return;
                }
                // Jumps to the first page of the selected entry; the page text is empty when
                // nothing is shown, and nothing happens then.
                this.SetCurrentPageTextStart();
            }
            catch (Exception e)
            {
                logger.Error(e.Message + ":" + e.ToString());
            }
        }
        /// <summary>
        /// 前のページ
        /// </summary>
        private void OnBackPage()
        {
            try
            {
                if (string.IsNullOrEmpty(CanvasCurrentPage))
                {
                    return;
                }
                // Converts the 1-based page text to a 0-based index: on page "4", curIndex is 3
                // and the target is index 2 (page 3). On page 1 the target would be -1, so nothing
                // happens; SetCurrentPageText also stops at the entry's StartPage.
                var curIndex = int.Parse(CanvasCurrentPage) - 1;
                if (0 <= (curIndex - 1))
                {
                    this.SetCurrentPageText(curIndex - 1);
                }
            }
            catch (Exception e)
            {
                logger.Error(e.Message + ":" + e.ToString());
            }
        }
        /// <summary>
        /// 次のページ
        /// </summary>
        private void OnForwardPage()
        {
            try
            {
                if (string.IsNullOrEmpty(CanvasCurrentPage))
                {
                    return;
                }
                var curIndex = int.Parse(CanvasCurrentPage) - 1;
                // Stops at the end of the document, and SetCurrentPageText also stops at the
                // entry's EndPage. PDFDocument is null when nothing is loaded, and the resulting
                // exception is logged.
                if ((curIndex + 1) < PDFDocument.Pages.Count)
                {
                    this.SetCurrentPageText(curIndex + 1);
                }
            }
            catch (Exception e)
            {
                logger.Error(e.Message + ":" + e.ToString());
            }
        }
        /// <summary>
        /// 最後のページ
        /// </summary>
        private void OnForwardPageStop()
        {
            try
            {
                if (string.IsNullOrEmpty(CanvasCurrentPage))
                {
                    return;
                }
                // Jumps to the last page of the selected entry.
                this.SetCurrentPageTextEnd();
            }
            catch (Exception e)
            {
                logger.Error(e.Message + ":" + e.ToString());
            }
        }

        /// <summary>
        /// ViewPDFCanvas初期化
        /// </summary>
        private void OnPDFCanvasLoaded()
        {
            // 選択リストコンパクト表示
            if (Si.CompactListCheckbox == true)
            {
                CompactListIsCheck = true;
            }
            else
            {
                CompactListIsCheck = false;
            }
            // Command-line files are opened from here, after the canvas has loaded, so the first
            // one can be shown as soon as it is opened.
            OnSendTo();
        }

        /// <summary>
        /// 起動引数有り
        /// </summary>
        async public void OnSendTo()
        {
            try
            {
                // The flag stays false while the files are opened and is set back to true after
                // ShowPDF; an early return or exception leaves it false.
                this.currentPageChangedFlag = false;

                // GetCommandLineArgs includes the program path as its first element. Every
                // argument that names an existing file ending in .pdf, in any letter case, is
                // collected, including one that follows "/f"; other arguments and non-PDF files
                // are skipped.
                var args = Environment.GetCommandLineArgs();
                var files = new List<string>();
                logger.Info("OnSendTo() args:" + string.Join(',', args));
                // 引数を取り込む
                foreach (var arg in args)
                {
                    logger.Info("OnSendTo() arg:{0}", arg);
                    if ((arg != "/f") && File.Exists(arg) && Path.GetExtension(arg).ToLower() == ".pdf")
                    {
                        files.Add(arg);
                    }
                    else if (File.Exists(arg) && Path.GetExtension(arg).ToLower() == ".pdf")
                    {
                        files.Add(arg);
                    }
                }
                if (files.Count == 0)
                {
                    return;
                }
                
                logger.Info("OnSendTo() file:{0}", files[0]);
                // Whatever filefactory.MainList holds is appended even when OpenFiles reports
                // failure, but the last entry is selected and shown only on success.
                bool result = await filefactory.OpenFiles(files.ToArray());
                currentPageChangedFlag = false;
                foreach (var ml in filefactory.MainList)
                {
                    MainListModel.Add(ml);
                }
                if (result)
                    if (MainListModel?.Count > 0)
                    {
                        SelectedItem = MainListModel[MainListModel.Count - 1];
                        ShowPDF(files[files.Count - 1], 0);
                    }
                currentPageChangedFlag = true;

                FocusToList();
            }
            catch (Exception e)
            {
                logger.Error(e.Message + ":" + e.ToString());
            }
        }

        /// <summary>
        /// FileDrop
        /// </summary>
        /// <param name="param">ドロップされたアイテム</param>
        async private void OnItemDropped(DropParameter param)
        {
            try
            {
                // An external file drop inserts the opened entries at the drop position; an
                // internal drag moves Source to the new position.
                if (param.Files is not null && param.Files.Length > 0)
                {
                    // A fresh MainList means the loop below sees only the entries from this
                    // OpenFiles call.
                    this.filefactory.MainList = new ObservableCollection<ListModel>();
                    await filefactory.OpenFiles(param.Files);

                    foreach (ListModel ml in this.filefactory.MainList)
                    {
                        // InsertIndex advances after each insert so files keep their order:
                        // dropping two files at 2 puts them at 2 and 3, leaves InsertIndex at 4,
                        // and selects index 3.
                        MainListModel.Insert(param.InsertIndex++, ml);
                    }
                    SelectedIndex = param.InsertIndex - 1;

                }
                else if (param.Source is not null)
                {
                    // A Source that is not in the list is ignored.
                    var i = MainListModel.IndexOf(param.Source);
                    if (i < 0)
                    {
                        return;
                    }
                    this.MainListModel.RemoveAt(i);
                    // Removing an item above the target shifts the target up by one: moving index
                    // 1 to InsertIndex 4 in five entries removes it, leaving four, and reinserts
                    // it at 3, which lands it before the entry that was at 4.
                    if (i < param.InsertIndex)
                    {
                        param.InsertIndex--;
                    }
                    // An index outside 0 to Count appends the item at the end instead.
                    if (param.InsertIndex < 0 || param.InsertIndex > MainListModel.Count)
                    {
                        this.MainListModel.Add(param.Source);
                    }
                    else
                    {
                        this.MainListModel.Insert(param.InsertIndex, param.Source);
                    }
                    this.SelectedIndex = param.InsertIndex;
                }
                this.IsListBoxFocused = true;
                if (SelectedItems?.Count > 0)
                {
                    // 選択アイテムまでスクロール
                    ItemToScroll = (ListModel)Enumerable.Last(SelectedItems);
                    FocusToList();
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message + ":" + ex.ToString());
            }
        }

        /// <summary>
        /// ページテキストボックス変更
        /// </summary>
        private void OnPageTextBoxTargetUpdated(DataTransferEventArgs e)
        {
            // Only updates to a text block's Text property count, so other target updates on the
            // same element do not re-render the page.
            if (e.Property == System.Windows.Controls.TextBlock.TextProperty)
            {
                CurrentPageTextChanged();
            }
        }

        /// <summary>
        /// ホットキー
        /// </summary>
        public void OnWindowPreviewKeyDown(KeyEventArgs e)
        {
            // The checks run in order and the first match wins, so the Ctrl+Shift combinations are
            // tested before the plain Ctrl combinations on the same key: Ctrl+Shift+Up reorders,
            // while Ctrl+Up changes page. Only the left Ctrl and left Shift keys are tested.
            if (!e.IsRepeat && Keyboard.GetKeyStates(Key.LeftCtrl).HasFlag(KeyStates.Down)
            && Keyboard.GetKeyStates(Key.O).HasFlag(KeyStates.Down))
            {
                e.Handled = true;
                OnOpen();
                return;
            }
            if (!e.IsRepeat && Keyboard.GetKeyStates(Key.LeftCtrl).HasFlag(KeyStates.Down)
                && Keyboard.GetKeyStates(Key.LeftShift).HasFlag(KeyStates.Down)
                && Keyboard.GetKeyStates(Key.Up).HasFlag(KeyStates.Down))
            {
                e.Handled = true;
                OnClickUp();
                return;
            }
            if (!e.IsRepeat && Keyboard.GetKeyStates(Key.LeftCtrl).HasFlag(KeyStates.Down) 
                && Keyboard.GetKeyStates(Key.LeftShift).HasFlag(KeyStates.Down)
                && Keyboard.GetKeyStates(Key.Down).HasFlag(KeyStates.Down))
            {
                e.Handled = true;
                OnClickDown();
                return;
            }
            if (!e.IsRepeat && Keyboard.GetKeyStates(Key.LeftCtrl).HasFlag(KeyStates.Down)
                && Keyboard.GetKeyStates(Key.LeftShift).HasFlag(KeyStates.Down)
                && Keyboard.GetKeyStates(Key.X).HasFlag(KeyStates.Down))
            {
                e.Handled = true;
                OnClickSplitAll();
                return;
            }
            if (!e.IsRepeat && Keyboard.GetKeyStates(Key.LeftCtrl).HasFlag(KeyStates.Down)
                && Keyboard.GetKeyStates(Key.LeftShift).HasFlag(KeyStates.Down)
                && Keyboard.GetKeyStates(Key.D).HasFlag(KeyStates.Down))
            {
                e.Handled = true;
                OnClickDeleteAll();
                return;
            }
            if (!e.IsRepeat && Keyboard.GetKeyStates(Key.LeftCtrl).HasFlag(KeyStates.Down)
                && Keyboard.GetKeyStates(Key.Right).HasFlag(KeyStates.Down))
            {
                e.Handled = true;
                OnClickRight();
                return;
            }
            if (!e.IsRepeat && Keyboard.GetKeyStates(Key.LeftCtrl).HasFlag(KeyStates.Down)
                && Keyboard.GetKeyStates(Key.Left).HasFlag(KeyStates.Down))
            {
                e.Handled = true;
                OnClickLeft();
                return;
            }
            // Page navigation skips the IsRepeat test, so holding Ctrl+Up or Ctrl+Down keeps
            // stepping pages. The key is marked handled even at the first or last page, where
            // nothing changes.
            if (Keyboard.GetKeyStates(Key.LeftCtrl).HasFlag(KeyStates.Down)
                && Keyboard.GetKeyStates(Key.Up).HasFlag(KeyStates.Down))
            {
                if (string.IsNullOrEmpty(CanvasCurrentPage))
                {
                    return;
                }
                e.Handled = true;
                var curIndex = int.Parse(CanvasCurrentPage) - 1;
                if (0 <= (curIndex - 1))
                {
                    this.SetCurrentPageText(curIndex - 1);
                    return;
                }
            }
            else if (Keyboard.GetKeyStates(Key.LeftCtrl).HasFlag(KeyStates.Down)
                && Keyboard.GetKeyStates(Key.Down).HasFlag(KeyStates.Down))
            {
                if (string.IsNullOrEmpty(CanvasCurrentPage))
                {
                    return;
                }
                e.Handled = true;
                var curIndex = int.Parse(CanvasCurrentPage) - 1;
                if ((curIndex + 1) < PDFDocument.Pages.Count)
                {
                    this.SetCurrentPageText(curIndex + 1);
                    return;
                }
            }
            else
            {
                // Ctrl+X, Ctrl+D and Ctrl+S are reached only when neither Up nor Down is held
                // along with Ctrl.
                if (!e.IsRepeat && Keyboard.GetKeyStates(Key.LeftCtrl).HasFlag(KeyStates.Down)
                    && Keyboard.GetKeyStates(Key.X).HasFlag(KeyStates.Down))
                {
                    e.Handled = true;
                    OnClickSplit();
                    return;
                }
                if (!e.IsRepeat && Keyboard.GetKeyStates(Key.LeftCtrl).HasFlag(KeyStates.Down)
                    && Keyboard.GetKeyStates(Key.D).HasFlag(KeyStates.Down))
                {
                    e.Handled = true;
                    OnClickDelete();
                    return;
                }
                if (!e.IsRepeat && Keyboard.GetKeyStates(Key.LeftCtrl).HasFlag(KeyStates.Down)
                    && Keyboard.GetKeyStates(Key.S).HasFlag(KeyStates.Down))
                {
                    e.Handled = true;
                    OnClickSave();
                    return;
                }
            }
        }

        /// <summary>
        /// ページテキストボックスを指定のページへ
        /// </summary>
        public void SetCurrentPageText(int pageindex)
        {
            // Clamps the target to the selected entry's range before setting the page text: for an
            // entry covering 3 to 6, index 7 gives "6", index 1 gives "3", and index 4 gives "5".
            if (SelectedItem != null)
            {
                ListModel orgItem = MainListModel[SelectedIndex];
                if (pageindex > (int.Parse(orgItem.EndPage) - 1))
                {
                    if (int.TryParse(SelectedItem.EndPage, out int result))
                    {
                        CanvasCurrentPage = result.ToString();
                        return;
                    }
                }
                else if (pageindex < (int.Parse(orgItem.StartPage) - 1))
                {
                    if (int.TryParse(SelectedItem.StartPage, out int result))
                    {
                        CanvasCurrentPage = result.ToString();
                        return;
                    }
                }
                else
                {
                    CanvasCurrentPage = (pageindex + 1).ToString();
                }
            }
        }
        public void SetCurrentPageTextStart()
        {
            // Sets the page text to the entry's first page only when StartPage parses as a number.
            if (SelectedItem != null && int.TryParse(SelectedItem.StartPage, out int result))
            {
                CanvasCurrentPage = result.ToString();
                return;
            }
        }
        public void SetCurrentPageTextEnd()
        {
            // Same as the start variant, for the entry's EndPage.
            if (SelectedItem != null && int.TryParse(SelectedItem.EndPage, out int result))
            {
                CanvasCurrentPage = result.ToString();
                return;
            }
        }
        /// <summary>
        /// ページテキストボックス変更
        /// </summary>
        public void CurrentPageTextChanged()
        {
            // Turns a change of CanvasCurrentPage into a page change on the shown document, kept
            // within the selected entry's range. The finally block also runs on every early return
            // below, so currentPageChangedFlag is true whenever this method exits.
            try
            {
                if (MainListModel.Count < 1)
                {
                    return;
                }
                if (PDFDocument == null)
                {
                    return;
                }
                if (SelectedItem == null)
                {
                    return;
                }
                if (SelectedIndex < 0)
                {
                    return;
                }
                if (currentPageChangedFlag == false)
                {
                    return;
                }
                // Held false while this method runs, so the CanvasCurrentPage update made by
                // ShowPDF does not call it again.
                currentPageChangedFlag = false;
                ListModel orgItem = MainListModel[SelectedIndex];
                if (orgItem == null)
                {
                    return;
                }
                if (!int.TryParse(CanvasCurrentPage, out var canvasCurrentPage))
                {
                    return;
                }
                // If the previously shown index lies outside the entry, the view snaps to the
                // nearer end instead of using the typed page: with an entry covering 3 to 6
                // (indexes 2 to 5), an index of 7 goes to index 5 and an index of 1 goes to index
                // 2. Only when it lies inside is the typed page used, e.g. "5" gives index 4.
                if (PDFCurrentIndex > (int.Parse(orgItem.EndPage) - 1))
                {
                    var result = 0;
                    if (int.TryParse(SelectedItem.EndPage, out result))
                    {
                        if (result > 0 && PDFDocument.Pages.Count > (result - 1))
                        {
                            PDFDocument.Pages.CurrentIndex = result - 1;
                        }
                        else
                        {
                            return;
                        }
                    }
                }
                else if (PDFCurrentIndex < (int.Parse(orgItem.StartPage) - 1))
                {
                    var result = 0;
                    if (int.TryParse(SelectedItem.StartPage, out result))
                    {
                        if (result > 0 && PDFDocument.Pages.Count > (result - 1))
                        {
                            PDFDocument.Pages.CurrentIndex = result - 1;
                        }
                        else
                        {
                            return;
                        }
                    }
                }
                else if (canvasCurrentPage > 0)
                {
                    PDFDocument.Pages.CurrentIndex = canvasCurrentPage - 1;
                }

                var cachePdfDocument = Cache.Get(orgItem.FilePath);
                if (cachePdfDocument == null && !Cache.Add(orgItem.FilePath, cachePdfDocument))
                {
                    logger.Warn("Cache add failed. path:" + orgItem.FilePath);
                }
                // PDFCurrentIndex is read back from the document rather than from the computed
                // value, so it reflects the index the document actually holds.
                PDFCurrentIndex = PDFDocument.Pages.CurrentIndex;
                if (PDFCurrentIndex < 0)
                {
                    return;
                }
                // ShowPDF treats index 0 as the entry's start page, so for an entry starting at
                // page 1 this still shows page 1.
                ShowPDF(PDFCurrentIndex);
            }
            catch (Exception e)
            {
                logger.Error("OnCurrentPageChanged() ex:" + e.Message);
                // Rethrown after logging, so the exception reaches whatever raised the target
                // update; the finally block still resets the flag.
                throw;
            }
            finally
            {
                currentPageChangedFlag = true;
            }
        }

        /// <summary>
        /// アイテム選択時にPDFを表示
        /// </summary>
        public bool ShowPDF(int index = 0)
        {
            // Renders the selected entry's file; returns false when nothing is selected or the
            // entry has an empty path.
            if (SelectedItem == null)
            {
                return false;
            }
            selectedList = SelectedItem;
            string path = selectedList.FilePath;
            if (path == string.Empty)
            {
                return false;
            }
            return ShowPDF(path, index);
        }

        /// <summary>
        /// PDF表示
        /// </summary>
        /// <param name="path">ファイルのpath.</param>
        /// <param name="index">表示するページindex. 既定値は0で、自動選択.</param>
        /// <returns>true:成功, false:失敗.</returns>
        public bool ShowPDF(string path, int index = 0)
        {
            try
            {
                // Returns false when the file does not exist, nothing is selected, or no document
                // is obtained for the path; any exception is logged and also returns false.
                if (!File.Exists(path))
                {
                    return false;
                }
                if (SelectedItem == null)
                {
                    return false;
                }
                selectedList = SelectedItem;
                var cachePdfDocument = Cache.Get(path);
                if (cachePdfDocument == null && !Cache.Add(path, cachePdfDocument))
                {
                    logger.Warn("Cache add failed. path:" + path);
                }
                // The bound document is replaced by the one Cache.Get returned for this path.
                PDFDocument = cachePdfDocument;
                if (PDFDocument == null)
                {
                    return false;
                }
                // Index 0 means the entry's own first page: for an entry covering 5 to 9, index
                // becomes 4 and the page text "5". Any other index is shown as given, without
                // clamping to the entry's range.
                if (index == 0)
                {
                    index = int.Parse(selectedList.StartPage) - 1;
                    CanvasCurrentPage = selectedList.StartPage;
                }
                CanvasCurrentPage = (index + 1).ToString();
                PDFCurrentIndex = index;
                PDFDocument.Pages.CurrentIndex = index;
                // The size mode is reset to FitToSize on every render, which replaces the Zoom
                // mode set at load.
                PDFCanvasSizeMode = SizeModes.FitToSize;

                logger.Debug("SelectedItem.Index:{0}", SelectedItem.Index);
                logger.Debug("selectedList.StartPage:{0}", selectedList.StartPage);
                // The entry's RotationPage is combined through PDFFactory.PlusFlips and mapped to
                // a viewer angle: Rotate90 gives 90, Rotate180 gives 180, Rotate270 gives 270, and
                // anything else gives 0.
                if (MainListModel.Count > selectedList.Index)
                {
                    PageRotate r = PDFDocument.Pages[index].Rotation; r = PageRotate.Normal;
                    PageRotate rr = PDFFactory.PlusFlips(MainListModel[SelectedIndex].RotationPage, r);
                    double degree = 0;
                    if (rr == PageRotate.Rotate90)
                    {
                        degree = 90;
                    }
                    else if (rr == PageRotate.Rotate180)
                    {
                        degree = 180;
                    }
                    else if (rr == PageRotate.Rotate270)
                    {
                        degree = 270;
                    }
                    else
                    {
                        degree = 0;
                    }
                    ViewerRotationAngle =  degree ;
                }
                logger.Info("Showpdf() path:" + path);
                // These bounds are the entry's page range, not the document's page count.
                MinPageCount = int.Parse(SelectedItem.StartPage);
                MaxPageCount = int.Parse(SelectedItem.EndPage);

                return true;
            }
            catch (Exception e)
            {
                logger.Error("Error. Showpdf. message:{0} detail:{1}", e.Message, e.ToString());
                return false;
            }
        }
        
        /// <summary>
        /// MainListアイテムを空に
        /// </summary>
        private void ResetItems()
        {
            // PDFDocument is cleared before the cached documents are disposed, so the bound
            // property does not point at a disposed document.
            PDFDocument = null;
            foreach (var item in Cache.GetAll())
            {
                item.Value.Dispose();
                Cache.Remove(item.Key);
            }
            Cache.Clear();
            // PropertyDialogViewModel is created together with PropertyModel in OnWindowLoaded, so
            // this test also keeps PropertyModel.Clear from running on null.
            if (PropertyDialogViewModel != null)
            {
                PropertyModel.Clear();
                SecurityModel.Clear();
            }
            StartPageText = string.Empty;
            EndPageText = string.Empty;
            CanvasCurrentPage = string.Empty;
            Sort = Cmn.Resource?["Sort"]?.ToString() ?? string.Empty;
        }

        /// <summary>
        /// 回転処理
        /// </summary>
        private void RotateOperation(RotateFlip flip)
        {
            // Rotates every selected entry by one step, updates each entry's RotationPage, and
            // re-renders the current page with the new angle.
            var selectedItems = SelectedItems;

            List<int> selectindexes = new List<int>();

            // 選択アイテムのmodelElementIndexを取得
            ReSetListIndex();
            foreach (ListModel item in selectedItems)
            {
                selectindexes.Add(item.Index);
            }

            // Entries are processed from the highest index down, so select ends on the smallest
            // selected index and item2 on that entry, and both are selected afterwards.
            selectindexes.Sort((a, b) => b - a);
            var doc = PDFDocument;
            ListModel item2 = null;
            int select = 0;
            foreach (int modelElementIndex in selectindexes)
            {
                logger.Info("RotateOperation() flip:{0} file:{1}", flip.ToString(), MainListModel[modelElementIndex].FilePath);
                item2 = MainListModel[modelElementIndex];
                // The new RotationPage comes from PDFFactory.TransDegree applied to the entry's
                // current value, so repeated clicks accumulate.
                item2.RotationPage = PDFFactory.TransDegree(flip, item2.RotationPage);
                //selectedItemの差し替え
                ReplaceList(MainListModel, modelElementIndex, item2);
                // Read from the document shown before the loop; PDFDocument is not changed inside
                // it.
                PDFCurrentIndex = doc.Pages.CurrentIndex;
                var cachePdfDocument = Cache.Get(item2.FilePath);
                if (cachePdfDocument == null && !Cache.Add(item2.FilePath, cachePdfDocument))
                {
                    logger.Warn("Cache add failed. path:" + item2.FilePath);
                }
                select = modelElementIndex;
            }
            SelectedIndex = select;
            if (item2 is not null)
                SelectedItem = item2;
            // The page shown before the rotation is rendered again; if CanvasCurrentPage is "1",
            // ShowPDF receives index 0 and shows the entry's start page.
            ShowPDF(int.Parse(CanvasCurrentPage) - 1);
            FocusToList();
        }

        /// <summary>
        /// 分割実行
        /// </summary>
        /// <param name="row"></param>
        /// <param name="splitPage"></param>
        /// <returns></returns>
        private bool SplitList(int row, int splitPage)
        {
            // Replaces SelectedItem with two entries: pages StartPage to splitPage - 1, then
            // splitPage to EndPage. Returns false without changes when the split is not inside the
            // range.
            if (SelectedItem == null)
            {
                return false;
            }
            // 選択項目
            ListModel orgItem = SelectedItem ;
            var cachePdfDocument = Cache.Get(orgItem.FilePath);
            if (cachePdfDocument == null && !Cache.Add(orgItem.FilePath, cachePdfDocument))
            {
                logger.Warn("Cache add failed. path:" + orgItem.FilePath);
            }
            
            // 数値変換
            int srcStart = int.Parse(orgItem.StartPage);
            // Rejections: splitPage 1, a single-page entry, or a splitPage not after the start or
            // beyond the end. For an entry covering 3 to 6, only 4, 5 and 6 are accepted; 6 gives
            // 3 to 5 and 6 to 6.
            int srcEnd = int.Parse(orgItem.EndPage);
            // CHECK 入力値チェック：同値の場合はNG
            if (splitPage == 1)
            {
                return false;
            }

            // NG指定判定
            if (srcStart >= srcEnd)
            {
                return false;
            }

            // CHECK 入力値チェック：範囲外はエラーにする
            if (srcStart >= splitPage || splitPage > srcEnd)
            {
                return false;
            }
            
            // 新アイテム１
            ListModel afterItem1 = new ListModel()
            {
                FileName = orgItem.FileName
            };
            afterItem1.FilePath = orgItem.FilePath;
            afterItem1.StartPage = orgItem.StartPage;
            afterItem1.EndPage = (splitPage - 1).ToString();
            afterItem1.RotationPage = orgItem.RotationPage;
            afterItem1.ItemBackColor = orgItem.ItemBackColor;
            afterItem1.Page = Page;

            // 新アイテム２
            ListModel afterItem2 = new ListModel();
            afterItem2.FileName = orgItem.FileName;
            afterItem2.FilePath = orgItem.FilePath;
            afterItem2.StartPage = splitPage.ToString();
            afterItem2.EndPage = orgItem.EndPage;
            afterItem2.RotationPage = orgItem.RotationPage;
            afterItem2.ItemBackColor = orgItem.ItemBackColor;
            afterItem2.Page = Page;

            // 入れ替え
            MainListModel.Remove(orgItem);
            // row must be the original entry's position. The tail is inserted at row first and the
            // head inserted at the same row pushes it down one, so the head ends up at row and the
            // tail at row + 1.
            MainListModel.Insert(row , afterItem2);
            afterItem2.Index = row;
            MainListModel.Insert(row, afterItem1);
            afterItem1.Index = row;
            // The tail becomes the selection, which is what lets OnClickSplitAll keep splitting
            // the remaining pages.
            SelectedItem = afterItem2;
            FocusToList();

            logger.Info("SplitList() file:" + orgItem.FileName);
            return true;

        }

        /// <summary>
        /// 抽出実行
        /// </summary>
        /// <param name="extract1"></param>
        /// <param name="extract2"></param>
        /// <returns></returns>
        private bool ExtractList(int extract1, int extract2)
        {
            // Overwrites the selected entry's page range with the given pages; it checks only that
            // the existing range is not reversed, so callers must validate the new range, as
            // OnClickExtract does.
            if (MainListModel == null || SelectedItem == null || SelectedIndex == -1)
            {
                return false;
            }
            // 選択項目
            ListModel orgItem = MainListModel[SelectedIndex];
            // 数値変換
            var orgStart = int.Parse(orgItem.StartPage);
            var orgEnd = int.Parse(orgItem.EndPage);
            // 範囲が不正な場合はNG
            if (orgStart > orgEnd)
            {
                return false;
            }

            // The entry is changed in place, and ReplaceList below removes and reinserts the same
            // object so the collection reports a change at that row.
            orgItem.StartPage = extract1.ToString();
            orgItem.EndPage = extract2.ToString();

            var targetRow = SelectedIndex;
            ReplaceList(MainListModel, targetRow, orgItem);
            logger.Info("ExtractList() StartPage:" + extract1.ToString() + " EndPage:" + extract2.ToString());
            CanvasCurrentPage = extract1.ToString();
            ShowPDF();
            FocusToList();
            logger.Info("ExtractList() file:" + orgItem.FileName);
            return true;

        }
        /// <summary>
        ///  アイテムを置き換え
        /// </summary>
        public void ReplaceList(ObservableCollection<ListModel> MainListModel, int targetRow, ListModel newItem)
        {
            // Remove then insert at the same row puts newItem in the same position and raises
            // collection-changed events for it, even when newItem is the object already there.
            MainListModel.RemoveAt(targetRow);
            MainListModel.Insert(targetRow, newItem);
        }

        /// <summary>
        /// インデックスを詰める
        /// </summary>
        public void ReSetListIndex()
        {
            //リストのインデックス振りなおし
            int i = 0;
            // Sets every entry's Index to its position, 0 to Count - 1; OnClickDelete and
            // RotateOperation read Index as a position, so they call this first.
            foreach (ListModel listItem in MainListModel)
            {
                listItem.Index = i;
                i++;
            }
        }

        /// <summary>
        /// 言語設定
        /// </summary>
        /// <param name="lang"></param>
        private void SetUILanguage(string lang)
        {
            // 設定から読み込み
            lang = Si.Language;
            // The lang argument is replaced by Si.Language on the first line. When that is empty,
            // a current culture of exactly "ja-JP" gives "JA" and every other culture gives "EN".
            if (string.IsNullOrEmpty(lang))
            {
                // 初回起動時
                if (Internationalization.GetCultureInfo() != "ja-JP")
                {
                    // 日本語以外はすべて英語
                    lang = "EN";
                }
                else
                {
                    lang = "JA";
                }
            }
            Internationalization.SetCulture(lang);
        }
        /// <summary>
        /// リストにフォーカスを当てる
        /// </summary>
        public void FocusToList()
        {
            // Going through false means the value changes at both steps, so the bound focus reacts
            // with a switch to true even when the flag was already true.
            IsListBoxFocused = false;
            IsListBoxFocused = true;
        }
    }
}
