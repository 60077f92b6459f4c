/*
 * Lists repair orders or sales, shows the selected entry's parts, works, payments and discounts,
 * and sends a sale receipt to an Atol or Shtrih-M register chosen by the Vendor setting. A
 * 10-second DispatcherTimer polls the register and its OFD status and restyles KktStatusButton.
 * Lists load a first page and append later ones through a shared Page counter and a "load more"
 * button kept last in ItemsListBox. Selecting an entry fills Parts, Works, Payments and Discounts.
 * The receipt handlers turn these into priced driverKKM.Item lines, spread any discount over units
 * and add summed payments. The shared Items, AtolPayments and ShtrihPayments collections are
 * cleared before each receipt and again once the driver call returns.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using RenraVik.Data;
using RenraVik.Data.Sell;
using RenraVik.Interfases;
using static RenraVik.MainWindow;
using RenraVik.Api;
using driverKKM;

namespace RenraVik
{
    /// <summary>
    /// Логика взаимодействия для OperationListWindow.xaml
    /// </summary>
    public partial class OperationListWindow : Window
    {
    #region ККТ
        /// <summary>
        /// Register singletons refreshed on every timer tick; only OnTimerTick reads these fields,
        /// while the other handlers fetch the instance again through getInstance.
        /// </summary>
        private KKMAtol KKMA;
        private KKMShtrih KKM;
    #endregion

        /// <summary>
        /// True while the repair list is shown and false for sales; Reload_Click uses it to decide
        /// which list to fetch again, and only the two switch handlers change it.
        /// </summary>
        private bool repare = true;
        /// <summary>
        /// Current list mode, one of the two constants below; it starts in repair mode, so the
        /// constructor loads repairs, and the switch handlers compare against it to ignore a click
        /// on the mode already shown.
        /// </summary>
        private int _windowMode = 1;
        private const int WINDOW_MODE_REPAIR = 1;
        private const int WINDOW_MODE_SELL = 2;
        /// <summary>
        /// Time of the last successful list load, shown in LastUpdateLabel.
        /// </summary>
        private DateTime CurrentDate;
        /// <summary>
        /// Next page number to request from the "more" endpoints. The first-page loads fetch page 1
        /// themselves and reset this to 2, and each successful "more" load increments it. Repairs
        /// and sales share this one counter, so both first-page loads must reset it.
        /// </summary>
        private int Page = 2;
        /// <summary>
        /// Paging buttons built in code; each is appended as the last element of ItemsListBox while
        /// more pages remain, and removed before a further page is appended.
        /// </summary>
        private Button MoreRepairs = new Button();
        private Button MoreSales = new Button();
        /// <summary>
        /// Register brand read once from settings at construction; "atol" and "shtrih" select a
        /// driver, and with any other value the status timer, logout and receipt handlers send
        /// nothing to a register.
        /// </summary>
        public string Vendor = Properties.Settings.Default.Vendor;
        /// <summary>
        /// Shows an update notice when the stored maximum available version is higher than the
        /// installed one; new Version throws if either setting is not a valid version string, and
        /// that exception leaves the constructor. It then wires the paging buttons, starts the
        /// status timer and loads the repair list. loadRepairsAsync is async void, so the
        /// constructor returns before the data arrive.
        /// </summary>
        public OperationListWindow()
        {
            InitializeComponent();
            if (new Version(Properties.Settings.Default.MaxAvailableVersion) > new Version(Properties.Settings.Default.version))
            {
                Run runText = new Run("Доступно обновление до версии: v."+ RenraVik.Properties.Settings.Default.MaxAvailableVersion);
                UpdateLink.Inlines.Add(runText);
            }
            
            // связываем обработчики с событиями Click
            MoreRepairs.Click += MoreRepairs_ClickAsync;
            MoreSales.Click += MoreSales_ClickAsync;

            // устанавливаем начальный таймер
            DispatcherTimer timer = new DispatcherTimer();
            // The first status check comes only after the first 10 seconds, because
            // DispatcherTimer raises Tick when each interval elapses, not at Start.
            timer.Interval = TimeSpan.FromSeconds(10);
            timer.Tick += OnTimerTick;
            timer.Start();

            switch (_windowMode)
            {
                case WINDOW_MODE_REPAIR:
                    loadRepairsAsync();
                    break;
                case WINDOW_MODE_SELL:
                    break;
            }
        }

        /// <summary>
        /// Polls the register named by Vendor. It first obtains the driver singleton, then
        /// driver.OFD fills OFDInfo by reference so the checks below read values from this tick.
        /// DispatcherTimer ticks on the UI thread, which lets this code set KktStatusButton
        /// directly, but it also means every driver call here runs on the UI thread.
        /// </summary>
        private void OnTimerTick(Object sender, EventArgs e)
        {
            if (Vendor == "atol")
            {
                try
                {
                    KKMA = KKMAtol.getInstance();
                }
                catch (Exception exception)
                {
                    MessageBox.Show("Возникли проблемы при обращении к драйверу ККТ. \nРекомендуем переустановить драйвер АТОЛ", "Ошибка!",
                        MessageBoxButton.OK, MessageBoxImage.Error);
                    // Environment.Exit ends the process at once with code -1, so the status checks
                    // below never run after a failed driver lookup.
                    System.Environment.Exit(-1);
                }
                KKMA.driver.OFD(ref KKMA.OFDInfo);
                // Atol mapping: device not responding gives the error style; device up but any of
                // the three OFD error codes nonzero gives the warning style with error text;
                // otherwise the text reads ready, with the warning style if unsent documents
                // remain. Example: all error codes 0 and CountNotSendedDocument 3 give a
                // warning-coloured button reading "ККТ Готова".
                if (KKMA.driver.DeviceState() == false)
                {
                    KktStatusButton.Style = this.Resources["KKTErrorButton"] as Style;
                    KktStatusButton.Content = "• Ошибка ККТ";
                }
                else if ((KKMA.driver.DeviceState()) &&
                         (KKMA.OFDInfo.OFD_NET_LastError != 0 || KKMA.OFDInfo.OFDLastError != 0 ||
                          KKMA.OFDInfo.OFD_FN_LastError != 0))
                {
                    KktStatusButton.Style = this.Resources["KKTWarningButton"] as Style;
                    KktStatusButton.Content = "• Ошибка ККТ";
                }
                else
                {
                    if (KKMA.OFDInfo.CountNotSendedDocument != 0)
                        KktStatusButton.Style = this.Resources["KKTWarningButton"] as Style;
                    else KktStatusButton.Style = this.Resources["KKTReadyButton"] as Style;
                    KktStatusButton.Content = "• ККТ Готова";
                }
            }
            else if (Vendor == "shtrih")
            {
                try
                {
                    KKM = KKMShtrih.getInstance();
                }
                catch (Exception exception)
                {
                    MessageBox.Show("Возникли проблемы при обращении к драйверу ККТ. \nРекомендуем переустановить драйвер Штрих-М", "Ошибка!",
                        MessageBoxButton.OK, MessageBoxImage.Error);
                    System.Environment.Exit(-1);
                }
                // For Shtrih-M the OFD error codes are not inspected; unsent documents alone give
                // the warning style together with the error text.
                KKM.driver.OFD(ref KKM.OFDInfo);
                if (KKM.driver.DeviceState() == false)
                {
                    KktStatusButton.Style = this.Resources["KKTErrorButton"] as Style;
                    KktStatusButton.Content = "• Ошибка ККТ";
                }
                else if ((KKM.driver.DeviceState()) && KKM.OFDInfo.CountNotSendedDocument != 0)
                {
                    KktStatusButton.Style = this.Resources["KKTWarningButton"] as Style;
                    KktStatusButton.Content = "• Ошибка ККТ";
                }
                else
                {
                    KktStatusButton.Style = this.Resources["KKTReadyButton"] as Style;
                    KktStatusButton.Content = "• ККТ Готова";
                }
            }
        }

        /// <summary>
        /// Records the mode and, for any mode other than sell, reloads repairs; setting sell loads
        /// nothing, and passing the current mode does nothing at all. Unlike the switch handlers,
        /// it changes neither the selector styles nor the repare flag.
        /// </summary>
        private void setWindowMode(int mode)
        {
            if (_windowMode == mode)
            {
                return;
            }
            _windowMode = mode;

            switch (_windowMode)
            {
                default:
                    loadRepairsAsync();
                    break;

                case WINDOW_MODE_SELL:
                    return;
            }
        }

        /// <summary>
        /// Data of the selected entry; ConfigItemInfo replaces each with a new instance on every
        /// selection and binds it to a grid, and the receipt handlers read them. They stay null
        /// until the first selection.
        /// </summary>
        public ObservableCollection<Interfases.ItemInterface> Parts { get; set; }
        public ObservableCollection<Interfases.ItemInterface> Works { get; set; }
        public ObservableCollection<Interfases.CashInterface> Payments { get; set; }
        public ObservableCollection<Interfases.DiscountAdditionInterface> Discounts { get; set; }
        public ObservableCollection<Interfases.DiscountAdditionInterface> Additions { get; set; }
        /// <summary>
        /// Receipt lines and per-vendor payment entries built by the receipt handlers and
        /// AddProductsFromCollection and then handed to the driver; AddPayments fills only the
        /// payment collection that matches Vendor.
        /// </summary>
        private ObservableCollection<driverKKM.Item> Items = new ObservableCollection<driverKKM.Item>();
        private ObservableCollection<driverKKM.AtolPayment> AtolPayments = new ObservableCollection<driverKKM.AtolPayment>();
        private ObservableCollection<driverKKM.ShtrihPayment> ShtrihPayments = new ObservableCollection<driverKKM.ShtrihPayment>();

        /// <summary>
        /// Loads the first page of repairs. The API result string picks the outcome: "true" means
        /// more pages exist, so the list is rebuilt and MoreRepairs appended; "single_page"
        /// rebuilds the list without the button; any other value shows a connection error and
        /// leaves the current list as it was. Page is reset first so a later "more" click asks for
        /// page 2.
        /// </summary>
        private async void loadRepairsAsync()
        {
            Page = 2;
            SingletonData data = SingletonData.Instance;
            string repairsLoaded = await ApiManager.LoadRepairs(data.AuthToken);
            if (repairsLoaded == "true")
            {
                ItemsListBox.Items.Clear();

                // Entries are read from the shared SingletonData.Instance.repairs after the API
                // call; each list entry gets Item_Click so clicking it opens its details.
                foreach (Repair repair in SingletonData.Instance.repairs)
                {
                    OperationListItem listItem = new OperationListItem(repair);
                    listItem.MouseLeftButtonUp += Item_Click;
                    ItemsListBox.Items.Add(listItem);
                }

                MoreRepairs.Content = "Загрузить больше";
                MoreRepairs.Height = 50;
                ItemsListBox.Items.Add(MoreRepairs);

                // The timestamp changes only on success, so after a failed load the label keeps
                // the previous date.
                CurrentDate = DateTime.Now;
                LastUpdateLabel.Content = "Дата последнего обновления: " + CurrentDate.ToString();
            }
            else if (repairsLoaded == "single_page")
            {
                ItemsListBox.Items.Clear();
                foreach (Repair repair in SingletonData.Instance.repairs)
                {
                    OperationListItem listItem = new OperationListItem(repair);
                    listItem.MouseLeftButtonUp += Item_Click;
                    ItemsListBox.Items.Add(listItem);
                }
                CurrentDate = DateTime.Now;
                LastUpdateLabel.Content = "Дата последнего обновления: " + CurrentDate.ToString();
                return;
            }
            else
            {
                MessageBox.Show("Не удалось загрузить данные о заказах. Проверьте соединение с Интернетом", "Ошибка загрузки данных");
            }
        }

        /// <summary>
        /// Appends the next page of repairs. The button is removed first so new entries land after
        /// the existing ones and the button can be put back at the end. On "true" Page advances and
        /// the button returns; on "last_page" entries are added without the button, which ends
        /// paging; on any other result the button stays removed and an error is shown until the
        /// list is loaded again.
        /// </summary>
        private async void MoreRepairs_ClickAsync(object sender, RoutedEventArgs e)
        {
            SingletonData data = SingletonData.Instance;
            ItemsListBox.Items.Remove(MoreRepairs);

            // Example: right after the first load Page is 2, so this request asks for page 2 and a
            // "true" result moves Page to 3.
            string repairsLoaded = await ApiManager.LoadRepairsMore(data.AuthToken, Page);
            if (repairsLoaded == "true")
            {
                foreach (Repair repair in SingletonData.Instance.repairs)
                {
                    OperationListItem listItem = new OperationListItem(repair);
                    listItem.MouseLeftButtonUp += Item_Click;
                    ItemsListBox.Items.Add(listItem);
                }

                Page++;

                MoreRepairs.Content = "Загрузить больше";
                MoreRepairs.Height = 50;
                ItemsListBox.Items.Add(MoreRepairs);

                CurrentDate = DateTime.Now;
                LastUpdateLabel.Content = "Дата последнего обновления: " + CurrentDate.ToString();
            }
            else if (repairsLoaded == "last_page")
            {
                foreach (Repair repair in SingletonData.Instance.repairs)
                {
                    OperationListItem listItem = new OperationListItem(repair);
                    listItem.MouseLeftButtonUp += Item_Click;
                    ItemsListBox.Items.Add(listItem);
                }
                CurrentDate = DateTime.Now;
                LastUpdateLabel.Content = "Дата последнего обновления: " + CurrentDate.ToString();
            }
            else
            {
                MessageBox.Show("Не удалось загрузить данные о заказах. Проверьте соединение с Интернетом", "Ошибка загрузки данных");
            }
        }

        /// <summary>
        /// The sender is the OperationListItem itself, because the handler is attached to each
        /// entry; its Item carries the data shown in the detail view.
        /// </summary>
        private void Item_Click(object sender, MouseButtonEventArgs e)
        {
            OperationListItem item = (OperationListItem)sender;
            ConfigItemInfo(item.Item);
        }

        /// <summary>
        /// Rebuilds the detail view from the entry's getters. The print button is shown only when
        /// the entry allows printing and has at least one part or work, so a receipt is never
        /// offered with no lines. The detail grid replaces the "nothing selected" panel.
        /// </summary>
        private void ConfigItemInfo(ListDataInterface Item)
        {
            Parts = new ObservableCollection<Interfases.ItemInterface>(Item.GetParts());
            Works = new ObservableCollection<Interfases.ItemInterface>(Item.GetWorks());
            Payments = new ObservableCollection<Interfases.CashInterface>(Item.GetCash());

            List<Interfases.DiscountAdditionInterface> DiscountsLoad = new List<Interfases.DiscountAdditionInterface>();
            List<Interfases.DiscountAdditionInterface> AdditionLoad = new List<Interfases.DiscountAdditionInterface>();

            ItemName.Content = Item.GetTitle();
            // Kept for the receipt handlers, which pass both values to PrintCheck and
            // PrintElectronCheck.
            ClientPhone = Item.GetPhone();
            ClientEmail = Item.GetEmail();

            if ((Item.IsPrintAvailable() == true) && (Parts.Count + Works.Count) > 0)
            {
                PrintRecieptButton.Visibility = Visibility.Visible;
            }
            else
            {
                PrintRecieptButton.Visibility = Visibility.Hidden;
            }

            ItemNotSelectedGrid.Visibility = Visibility.Hidden;
            ItemDataViewer.Visibility = Visibility.Visible;

            //fill discounts and additions
            try
            {
                // A getter that throws leaves its list empty, so the grids still load without
                // discounts or additions.
                DiscountsLoad = Item.getDiscount();
            }
            catch (Exception exception)
            {

            }
            try
            {
                AdditionLoad = Item.getAddition();
            }
            catch (Exception exception)
            {
            }

            Discounts = new ObservableCollection<Interfases.DiscountAdditionInterface>(DiscountsLoad);
            Additions = new ObservableCollection<Interfases.DiscountAdditionInterface>(AdditionLoad);
            // Additions are appended into Discounts, so one grid shows both and the receipt code
            // sees both there, telling them apart by DAIIsDiscount.
            foreach (Interfases.DiscountAdditionInterface addition in Additions)
            {
                Discounts.Add(addition);
            }

            PartDataGrid.ItemsSource = Parts;
            WorkDataGrid.ItemsSource = Works;
            PaymentDataGrid.ItemsSource = Payments;
            DiscountDataGrid.ItemsSource = Discounts;
        }

        /// <summary>
        /// Opens the detailed register status dialog modally over this window.
        /// </summary>
        private void KktStatusButton_Click(object sender, RoutedEventArgs e)
        {
            KktStatusWindow KKTStatusWindow = new KktStatusWindow();
            KKTStatusWindow.Owner = this;
            KKTStatusWindow.ShowDialog();
        }


        /// <summary>
        /// After a Yes answer, closes the register shift through the configured vendor's driver in
        /// the order DeviceState, SetPassword, CloseSession. A driver exception is shown as its
        /// message; the window stays open in every case.
        /// </summary>
        private void Logout_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult messageResult = MessageBox.Show("Закрыть смену?", "Выход", MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (messageResult == MessageBoxResult.Yes)
            {
                if (Vendor == "atol")
                {
                    KKMAtol myKKM = KKMAtol.getInstance();
                    try
                    {
                        myKKM.driver.DeviceState();
                        myKKM.driver.SetPassword(kktpassword);
                        myKKM.driver.CloseSession();
                    }
                    catch (Exception exception)
                    {
                        MessageBox.Show(exception.Message);
                    }
                }
                else if (Vendor == "shtrih")
                {
                    KKMShtrih myKKM = KKMShtrih.getInstance();
                    try
                    {
                        myKKM.driver.DeviceState();
                        myKKM.driver.SetPassword(kktpassword);
                        myKKM.driver.CloseSession();
                    }
                    catch (Exception exception)
                    {
                        MessageBox.Show(exception.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Sales counterpart of loadRepairsAsync: resets Page to 2, rebuilds the list from
        /// SingletonData.Instance.sells on "true" with MoreSales appended or on "single_page"
        /// without it, and otherwise shows a connection error and keeps the list.
        /// </summary>
        private async void loadSalesAsync()
        {
            Page = 2;
            SingletonData data = SingletonData.Instance;
            string salesLoaded = await ApiManager.LoadSales(data.AuthToken);
            if (salesLoaded == "true")
            {
                ItemsListBox.Items.Clear();
                foreach (Sell sell in SingletonData.Instance.sells)
                {
                    OperationListItem sellItem = new OperationListItem(sell);
                    sellItem.MouseLeftButtonUp += Item_Click;
                    ItemsListBox.Items.Add(sellItem);
                }

                MoreSales.Content = "Загрузить больше";
                MoreSales.Height = 50;
                ItemsListBox.Items.Add(MoreSales);
                CurrentDate = DateTime.Now;
                LastUpdateLabel.Content = "Дата последнего обновления: " + CurrentDate.ToString();
            }
            else if (salesLoaded == "single_page")
            {
                ItemsListBox.Items.Clear();
                foreach (Sell sell in SingletonData.Instance.sells)
                {
                    OperationListItem sellItem = new OperationListItem(sell);
                    sellItem.MouseLeftButtonUp += Item_Click;
                    ItemsListBox.Items.Add(sellItem);
                }
                CurrentDate = DateTime.Now;
                LastUpdateLabel.Content = "Дата последнего обновления: " + CurrentDate.ToString();
            }
            else
            {
                MessageBox.Show("Не удалось загрузить данные о продажах. Проверьте соединение с Интернетом", "Ошибка загрузки данных");
            }
        }

        /// <summary>
        /// Sales counterpart of MoreRepairs_ClickAsync, with the same result strings and the same
        /// handling of the button and of Page.
        /// </summary>
        private async void MoreSales_ClickAsync(object sender, RoutedEventArgs e)
        {
            ItemsListBox.Items.Remove(MoreSales);
            SingletonData data = SingletonData.Instance;
            string salesLoaded = await ApiManager.LoadMoreSales(data.AuthToken, Page);
            if (salesLoaded == "true")
            {
                foreach (Sell sell in SingletonData.Instance.sells)
                {
                    OperationListItem sellItem = new OperationListItem(sell);
                    sellItem.MouseLeftButtonUp += Item_Click;
                    ItemsListBox.Items.Add(sellItem);
                }

                Page++;

                MoreSales.Content = "Загрузить больше";
                MoreSales.Height = 50;
                ItemsListBox.Items.Add(MoreSales);

                CurrentDate = DateTime.Now;
                LastUpdateLabel.Content = "Дата последнего обновления: " + CurrentDate.ToString();
            }
            else if (salesLoaded == "last_page")
            {
                foreach (Sell sell in SingletonData.Instance.sells)
                {
                    OperationListItem sellItem = new OperationListItem(sell);
                    sellItem.MouseLeftButtonUp += Item_Click;
                    ItemsListBox.Items.Add(sellItem);
                }

                CurrentDate = DateTime.Now;
                LastUpdateLabel.Content = "Дата последнего обновления: " + CurrentDate.ToString();
            }
            else
            {
                MessageBox.Show("Не удалось загрузить данные о продажах. Проверьте соединение с Интернетом", "Ошибка загрузки данных");
            }
        }

        /// <summary>
        /// Switches to sales: a click while sales are shown is ignored; otherwise the sales
        /// selector is highlighted, the sales load starts and repare is cleared so Reload fetches
        /// sales. FindResource throws if a style key is missing.
        /// </summary>
        private void SellSwitch_Click(object sender, RoutedEventArgs e)
        {
            Style ActiveButton = FindResource("SelectorButtonActive") as Style;
            Style DefaultButton = FindResource("SelectorButtonDefault") as Style;

            if (_windowMode == WINDOW_MODE_SELL)
            {
                return;
            }

            _windowMode = WINDOW_MODE_SELL;

            SellSwitchButton.Style = ActiveButton;
            RepairSwitchButton.Style = DefaultButton;

            loadSalesAsync();
            repare = false;
        }

        /// <summary>
        /// Mirror of SellSwitch_Click for the repair list.
        /// </summary>
        private void RepairSwitch_Click(object sender, RoutedEventArgs e)
        {
            Style ActiveButton = FindResource("SelectorButtonActive") as Style;
            Style DefaultButton = FindResource("SelectorButtonDefault") as Style;

            if (_windowMode == WINDOW_MODE_REPAIR)
            {
                return;
            }

            _windowMode = WINDOW_MODE_REPAIR;

            RepairSwitchButton.Style = ActiveButton;
            SellSwitchButton.Style = DefaultButton;

            loadRepairsAsync();
            repare = true;
        }

    /// <summary>
    /// Rounds to two decimal places using decimal.Round's default banker's rounding: 2.345 becomes
    /// 2.34 and 2.355 becomes 2.36.
    /// </summary>
    public decimal GetRound(decimal SingleItog)
    {
        return decimal.Round(SingleItog, 2);
    }

    /// <summary>
    /// Customer contacts copied from the selected entry in ConfigItemInfo.
    /// </summary>
    public string ClientPhone;
    public string ClientEmail;
    /// <summary>
    /// Prints a paper sale receipt for the selected entry. Parts then works are copied into
    /// ItemsForPrint while ItemCount sums units and Count sums lines; discounts and additions are
    /// classified by description text. One of four paths follows: a fixed amount, plus any percent
    /// turned into money, is spread over units by AddProductsFromCollection; a percent of the full
    /// price scales every line; a percent of works scales works only; with none, lines go at full
    /// price. Any exception, including division by a zero quantity, is shown in a message.
    /// </summary>
    private void PrintRecieptButton_Click(object sender, RoutedEventArgs e)
    {
            // Setting IsOpen to false closes the button's pop-up before the receipt is built.
            PrintRecieptButton.IsOpen = false;
            ObservableCollection<ItemForPrint> ItemsForPrint = new ObservableCollection<ItemForPrint>();
            Items.Clear(); //позиции и оплаты прошлого чека, если он не напечатан
            AtolPayments.Clear();
            ShtrihPayments.Clear();
        try
        {
            decimal Itog = 0, Discount = 0, DiscountPercent = 0;
            int Count = 0, ItemCount = 0;
            bool IsDiscount = false, IsDiscountPercent = false, IsDiscountPercentWork = false;
            // Parts must come before works: the percent-of-works case skips the first Parts.Count
            // entries of ItemsForPrint to reach the works.
            foreach (Interfases.ItemInterface item in Parts)
            {
                ItemCount += item.ItemAmount;
                Count++;
                ItemForPrint ItemToPrint = new ItemForPrint()
                {
                    Name = item.ItemName,
                    TotalPrice = item.ItemTotalWithVat,
                    Quantity = item.ItemAmount,
                    Tax = GetTax(item)
                };
                ItemsForPrint.Add(ItemToPrint);
            }

            foreach (Interfases.ItemInterface item in Works)
            {
                ItemCount += item.ItemAmount;
                Count++;
                ItemForPrint ItemToPrint = new ItemForPrint()
                {
                    Name = item.ItemName,
                    TotalPrice = item.ItemTotalWithVat,
                    Quantity = item.ItemAmount,
                    Tax = GetTax(item)
                };
                ItemsForPrint.Add(ItemToPrint);
            }

            // Entries are classified only by substrings of DAIDescription; one containing none of
            // the three phrases is ignored. Discounts add and additions (DAIIsDiscount false)
            // subtract, so an addition acts as a negative discount. Example: a 200 discount and a
            // 50 addition both of the "сумма" kind give Discount 150.
            if (Discounts.Count > 0)
            {
                foreach (Interfases.DiscountAdditionInterface addition in Discounts.Where(t => t.DAIDescription.Contains("сумма")))
                {
                    if (addition.DAIIsDiscount)
                        Discount += addition.DAIAmount;
                    else
                        Discount -= addition.DAIAmount;
                    IsDiscount = true;
                }
                foreach (Interfases.DiscountAdditionInterface addition in Discounts.Where(t => t.DAIDescription.Contains("% от полной")))
                {
                    if (addition.DAIIsDiscount)
                        DiscountPercent += addition.DAIAmount;
                    else
                        DiscountPercent -= addition.DAIAmount;
                    IsDiscountPercent = true;
                }

                foreach (Interfases.DiscountAdditionInterface addition in Discounts.Where(t => t.DAIDescription.Contains("% от стоимости работ")))
                {
                    if (addition.DAIIsDiscount)
                        DiscountPercent += addition.DAIAmount;
                    else
                        DiscountPercent -= addition.DAIAmount;
                    IsDiscountPercent = true;
                    IsDiscountPercentWork = true;
                }
            }
            NumberTax Tax = NumberTax.none;
            if (IsDiscount)
            {
                if (IsDiscountPercent)
                {
                    // When a fixed amount and a percent are both present, the percent becomes
                    // money over the lines it covers: Discount += Sum − Sum × (1 − p/100).
                    // Example: fixed 100 plus 10% of works totalling 500 gives 100 + 500 − 450 =
                    // 150, which is rounded and then spread per unit.
                    decimal DiscountNumValue = (decimal.One - DiscountPercent / 100);
                    decimal Sum = 0;
                    foreach (ItemForPrint Ifp in ItemsForPrint.Skip(IsDiscountPercentWork ? Parts.Count : 0)) //процент от работ - только от суммы работ
                    {
                        Sum += Ifp.TotalPrice;
                    }
                    Discount = Discount + Sum - Sum * DiscountNumValue;

                        Discount = GetRound(Discount);
                    AddProductsFromCollection(ItemsForPrint, ref Itog, Discount, ref ItemCount, Count, ref Tax);
                }
                else
                {
                    AddProductsFromCollection(ItemsForPrint, ref Itog, Discount, ref ItemCount, Count, ref Tax);
                }
            }
            else if (IsDiscountPercent)
            {
                // Percent of the full price: each line becomes total × (1 − p/100), and the unit
                // price sent is that line total divided by quantity and rounded. Example: total
                // 1000 for 3 units at 10% gives 900 and a unit price of 300; total 100 for 3 units
                // with no reduction gives 33.33, so 99.99 is printed while Itog adds 100.
                if (IsDiscountPercentWork == false)
                {
                    foreach (Interfases.ItemInterface item in Parts)
                    {
                        decimal DiscountNumValue = (decimal.One - DiscountPercent / 100);
                        // Discount is always zero on this path, because any "сумма" entry would
                        // have sent control to the IsDiscount branch, so the subtracted term is 0.
                        decimal ItemItog = ((item.ItemTotalWithVat * DiscountNumValue) - (Discount / ItemCount));
                        decimal SingleItog = ItemItog / item.ItemAmount;
                        SingleItog = GetRound(SingleItog);
                        Tax = GetTax(item);

                        driverKKM.Item Item = new driverKKM.Item()
                        {
                            Name = item.ItemName,
                            Quantity = item.ItemAmount,
                            Price = Convert.ToDouble(SingleItog),
                            TaxNumber = Tax.ToString()
                        };

                        Items.Add(Item);
                        Itog = Itog + ItemItog;
                    }
                    foreach (Interfases.ItemInterface item in Works)
                    {
                        decimal DiscountNumValue = (decimal.One - DiscountPercent / 100);
                        decimal ItemItog = ((item.ItemTotalWithVat * DiscountNumValue) - (Discount / ItemCount));
                        decimal SingleItog = ItemItog / item.ItemAmount;
                        SingleItog = GetRound(SingleItog);
                        Tax = GetTax(item);

                        driverKKM.Item Item = new driverKKM.Item()
                        {
                            Name = item.ItemName,
                            Quantity = item.ItemAmount,
                            Price = Convert.ToDouble(SingleItog),
                            TaxNumber = Tax.ToString()
                        };
                        Items.Add(Item);
                        Itog = Itog + ItemItog;
                    }
                    // Payments are added after all lines, and the three collections are cleared
                    // only when the driver call returns without throwing.
                    AddPayments();
                    try
                    {
                        if (Vendor == "atol")
                        {
                            KKMAtol myKKM = KKMAtol.getInstance();
                            myKKM.driver.DeviceState();
                            myKKM.driver.SetPassword(kktpassword);
                            myKKM.driver.PrintCheck("Приход", Items, AtolPayments, ClientEmail, ClientPhone);
                        }
                        else if (Vendor == "shtrih")
                        {
                            KKMShtrih myKKM = KKMShtrih.getInstance();
                            myKKM.driver.DeviceState();
                            myKKM.driver.SetPassword(kktpassword);
                            myKKM.driver.PrintCheck("Приход", Items, ShtrihPayments, ClientEmail, ClientPhone);
                        }
                        Items.Clear();
                        AtolPayments.Clear();
                        ShtrihPayments.Clear();
                    }
                    catch (Exception exception)
                    {
                        MessageBox.Show(exception.Message, "Ошибка драйвера ККТ");
                    }
                }
                else
                {                    
                    // Percent of works: parts go at their full line total and only works are
                    // scaled by (1 − p/100).
                    foreach (Interfases.ItemInterface item in Parts)
                    {
                        decimal SingleItog = item.ItemTotalWithVat / item.ItemAmount;
                        decimal ItemItog = item.ItemTotalWithVat;

                        SingleItog = GetRound(SingleItog);
                        Tax = GetTax(item);

                        driverKKM.Item Item = new driverKKM.Item()
                        {
                            Name = item.ItemName,
                            Quantity = item.ItemAmount,
                            Price = Convert.ToDouble(SingleItog),
                            TaxNumber = Tax.ToString()
                        };

                        Items.Add(Item);
                        Itog = Itog + ItemItog;
                    }
                    foreach (Interfases.ItemInterface item in Works)
                    {
                        decimal DiscountNumValue = (decimal.One - DiscountPercent / 100);
                        decimal ItemItog = ((item.ItemTotalWithVat  * DiscountNumValue) - (Discount / ItemCount));
                        decimal SingleItog = ItemItog / item.ItemAmount;

                        SingleItog = GetRound(SingleItog);
                        Tax = GetTax(item);

                        driverKKM.Item Item = new driverKKM.Item()
                        {
                            Name = item.ItemName,
                            Quantity = item.ItemAmount,
                            Price = Convert.ToDouble(SingleItog),
                            TaxNumber = Tax.ToString()
                        };

                        Items.Add(Item);
                        Itog = Itog + ItemItog;
                    }
                    AddPayments();

                        try
                        {
                            if (Vendor == "atol")
                            {
                                KKMAtol myKKM = KKMAtol.getInstance();
                                myKKM.driver.DeviceState();
                                myKKM.driver.SetPassword(kktpassword);
                                myKKM.driver.PrintCheck("Приход", Items, AtolPayments, ClientEmail, ClientPhone);
                            }
                            else if (Vendor == "shtrih")
                            {
                                KKMShtrih myKKM = KKMShtrih.getInstance();
                                myKKM.driver.DeviceState();
                                myKKM.driver.SetPassword(kktpassword);
                                myKKM.driver.PrintCheck("Приход", Items, ShtrihPayments, ClientEmail, ClientPhone);
                            }
                            Items.Clear();
                            AtolPayments.Clear();
                            ShtrihPayments.Clear();
                        }
                        catch (Exception exception)
                        {
                            MessageBox.Show(exception.Message, "Ошибка драйвера ККТ");
                        }
                    }
             }
                else
                {
                    // No discounts or additions matched: each line is sent at its rounded unit
                    // price, total divided by quantity.
                    foreach (Interfases.ItemInterface item in Parts)
                    {
                        decimal SingleItog = item.ItemTotalWithVat / item.ItemAmount;
                        decimal ItemItog = item.ItemTotalWithVat;

                        SingleItog = GetRound(SingleItog);
                        Tax = GetTax(item);

                        driverKKM.Item Item = new driverKKM.Item()
                        {
                            Name = item.ItemName,
                            Quantity = item.ItemAmount,
                            Price = Convert.ToDouble(SingleItog),
                            TaxNumber = Tax.ToString()
                        };

                        Items.Add(Item);
                        Itog = Itog + ItemItog;
                    }
                    foreach (Interfases.ItemInterface item in Works)
                    {
                        decimal SingleItog = item.ItemTotalWithVat / item.ItemAmount;
                        decimal ItemItog = item.ItemTotalWithVat;

                        SingleItog = GetRound(SingleItog);
                        Tax = GetTax(item);

                        driverKKM.Item Item = new driverKKM.Item()
                        {
                            Name = item.ItemName,
                            Quantity = item.ItemAmount,
                            Price = Convert.ToDouble(SingleItog),
                            TaxNumber = Tax.ToString()
                        };

                        Items.Add(Item);
                        Itog = Itog + ItemItog;
                    }
                    AddPayments();
                    try
                    {
                        if (Vendor == "atol")
                        {
                            KKMAtol myKKM = KKMAtol.getInstance();
                            myKKM.driver.DeviceState();
                            myKKM.driver.SetPassword(kktpassword);
                            bool Error = myKKM.driver.PrintCheck("Приход", Items, AtolPayments, ClientEmail, ClientPhone);
                        }
                        else if (Vendor == "shtrih")
                        {
                            KKMShtrih myKKM = KKMShtrih.getInstance();
                            myKKM.driver.DeviceState();
                            myKKM.driver.SetPassword(kktpassword);
                            myKKM.driver.PrintCheck("Приход", Items, ShtrihPayments, ClientEmail, ClientPhone);
                        }
                        Items.Clear();
                        AtolPayments.Clear();
                        ShtrihPayments.Clear();
                    }
                    catch (Exception exception)
                    {
                        MessageBox.Show(exception.Message, "Ошибка драйвера ККТ");
                    }
                }
        }
        catch (Exception exception)
        {
            MessageBox.Show(exception.Message, "Ошибка драйвера ККТ");
        }
    }
    /// <summary>
    /// Spreads a money Discount over every unit of Parts and Works and sends the receipt. SingleDsc
    /// is the per-unit share rounded to cents. If it multiplies back to Discount exactly, each line
    /// loses SingleDsc per unit. Otherwise the ItemsForPrint copies are changed in place: lines too
    /// cheap for their share are zeroed, the share is recomputed over the remaining units, and the
    /// leftover cents fall on one line or on one unit split into its own line. ItemCount is by
    /// reference, so the caller sees units removed.
    /// </summary>
    private void AddProductsFromCollection(ObservableCollection<ItemForPrint> ItemsForPrint, ref decimal Itog, decimal Discount, ref int ItemCount, int Count, ref NumberTax Tax)
    {
        decimal SingleDsc = GetRound(Discount / ItemCount);
        decimal DscMult = SingleDsc * ItemCount;
        // Exact split example: Discount 150 over 3 units gives SingleDsc 50, and 50 × 3 = 150; a
        // part totalling 1000 for 2 units becomes 900 with a unit price of 450.
        if (DscMult == Discount)
        {
            decimal SinglePartItog = 0, PartItog = 0;
            foreach (Interfases.ItemInterface item in Parts)
            {
                PartItog = item.ItemTotalWithVat - (SingleDsc * item.ItemAmount);
                PartItog = GetRound(PartItog);
                SinglePartItog = PartItog / item.ItemAmount;
                SinglePartItog = GetRound(SinglePartItog);
                Tax = GetTax(item);

                driverKKM.Item Item = new driverKKM.Item()
                {
                    Name = item.ItemName,
                    Quantity = item.ItemAmount,
                    Price = Convert.ToDouble(SinglePartItog),
                    TaxNumber = Tax.ToString()
                };

                Items.Add(Item);
                Itog = Itog + PartItog;
            }
            foreach (Interfases.ItemInterface item in Works)
            {
                // For works, Discount / ItemCount is used unrounded; in this branch it equals
                // SingleDsc because the split is exact.
                decimal WorkItog = item.ItemTotalWithVat - ((Discount / ItemCount) * item.ItemAmount);
                WorkItog = GetRound(WorkItog);
                decimal SingleWorkItog = WorkItog / item.ItemAmount;
                SingleWorkItog = GetRound(SingleWorkItog);
                Tax = GetTax(item);

                driverKKM.Item Item = new driverKKM.Item()
                {
                    Name = item.ItemName,
                    Quantity = item.ItemAmount,
                    Price = Convert.ToDouble(SingleWorkItog),
                    TaxNumber = Tax.ToString()
                };

                Items.Add(Item);
                Itog = Itog + WorkItog;
            }
            AddPayments();
            try
            {
                if (Vendor == "atol")
                {
                    KKMAtol myKKM = KKMAtol.getInstance();
                    myKKM.driver.DeviceState();
                    myKKM.driver.SetPassword(kktpassword);
                    myKKM.driver.PrintCheck("Приход", Items, AtolPayments, ClientEmail, ClientPhone);
                }
                else if (Vendor == "shtrih")
                {
                    KKMShtrih myKKM = KKMShtrih.getInstance();
                    myKKM.driver.DeviceState();
                    myKKM.driver.SetPassword(kktpassword);
                    myKKM.driver.PrintCheck("Приход", Items, ShtrihPayments, ClientEmail, ClientPhone);
                }
                Items.Clear();
                AtolPayments.Clear();
                ShtrihPayments.Clear();
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message.ToString(), "Ошибка драйвера ККТ");
            }

        }
        else
        {
            // DopSum is the cents the first rounded share leaves over: Discount 100 over 3 units
            // gives SingleDsc 33.33 and DopSum 0.01. It is not recomputed after the share changes
            // below.
            int LeftItemsForDsc = 0;
            decimal IncrementedDsc = 0;
            decimal DopSum = GetRound(Discount - (SingleDsc * ItemCount));
            // Count equals ItemCount, for instance when every line has one unit. Example: three
            // lines of 100 with Discount 100: no line is below 33.33, the share stays 33.33, each
            // line becomes 66.67, and the first line above 0.01 absorbs it, giving 66.66 + 66.67 +
            // 66.67 = 200.
            if (Count == ItemCount)
            {
                // A line worth less than its share is given away whole: its value counts toward
                // the discount and its units leave ItemCount, and the rest of the discount is
                // shared among the remaining units. Example: lines of 10, 100 and 100 with
                // Discount 100 zero the 10 line and recompute the share as 90 / 2 = 45.
                foreach (ItemForPrint item in ItemsForPrint.Where(i => i.TotalPrice < (SingleDsc * i.Quantity)))
                {
                    LeftItemsForDsc++;
                    IncrementedDsc += item.TotalPrice;
                    item.TotalPrice = 0;
                }
                // If every line was zeroed, ItemCount becomes 0 and the next division throws
                // DivideByZeroException, which the caller's catch shows.
                ItemCount -= LeftItemsForDsc;
                SingleDsc = GetRound((Discount - IncrementedDsc) / ItemCount);
                foreach (ItemForPrint item in ItemsForPrint.Where(i => i.TotalPrice >= SingleDsc * i.Quantity))
                {
                    item.TotalPrice -= SingleDsc * item.Quantity;
                }

                // First throws InvalidOperationException when no line exceeds DopSum; the caller's
                // catch shows it as a message.
                ItemForPrint itemLast = ItemsForPrint.Where(i => i.TotalPrice > DopSum).First();
                itemLast.TotalPrice -= DopSum;
                foreach (ItemForPrint item in ItemsForPrint)
                {
                    // The unit price sent here is TotalPrice / Quantity without rounding,
                    // converted to double.
                    driverKKM.Item itemTmp = new driverKKM.Item()
                    {
                        Name = item.Name,
                        Quantity = Convert.ToDouble(item.Quantity),
                        Price = Convert.ToDouble(item.TotalPrice / item.Quantity),
                        TaxNumber = item.Tax.ToString()
                    };
                    Items.Add(itemTmp);
                }
            }
            else
            {
                // Lines with several units: after zeroing and recomputing the share, if the
                // remainder still does not divide evenly, the first multi-unit line whose unit
                // price exceeds DopSum + SingleDsc gives up one unit as a new one-unit line priced
                // DopSum lower. Example: one line of 3 units totalling 300 with Discount 100:
                // share 33.33 and DopSum 0.01; the split leaves 2 units at 200 and 1 unit at
                // 99.99, and after the share is taken these become 133.34 and 66.66, totalling
                // 200.
                foreach (ItemForPrint item in ItemsForPrint.Where(i => i.TotalPrice < SingleDsc * i.Quantity))
                {
                    LeftItemsForDsc++;
                    IncrementedDsc += item.TotalPrice;
                    item.TotalPrice = 0;
                }

                ItemCount -= LeftItemsForDsc;
                SingleDsc = GetRound((Discount - IncrementedDsc) / ItemCount);
                if ((SingleDsc * ItemCount) != (Discount - IncrementedDsc))
                {
                    // First throws InvalidOperationException when no line qualifies for the split,
                    // for example when every line has one unit; the caller's catch shows it.
                    ItemForPrint FullItem = ItemsForPrint.Where(i => i.TotalPrice/i.Quantity > (DopSum + SingleDsc)).Where(i => i.Quantity > 1).First();
                    ItemForPrint NewItem = new ItemForPrint()
                    {
                        Name = FullItem.Name,
                        TotalPrice = (FullItem.TotalPrice / FullItem.Quantity) - DopSum,
                        Quantity = 1,
                        Tax = FullItem.Tax
                    };
                    ItemsForPrint.Add(NewItem);
                    FullItem.TotalPrice -= FullItem.TotalPrice / FullItem.Quantity;
                    FullItem.Quantity -= 1;
                }

                // The new one-unit line is already in ItemsForPrint, so it also loses its share
                // here.
                foreach (ItemForPrint item in ItemsForPrint.Where(i => i.TotalPrice >= SingleDsc * i.Quantity))
                {
                    item.TotalPrice -= SingleDsc * item.Quantity;
                }
                foreach (ItemForPrint item in ItemsForPrint)
                {
                    driverKKM.Item itemTmp = new driverKKM.Item()
                    {
                        Name = item.Name,
                        Quantity = Convert.ToDouble(item.Quantity),
                        Price = Convert.ToDouble(item.TotalPrice / item.Quantity),
                        TaxNumber = item.Tax.ToString()
                    };
                    Items.Add(itemTmp);
                }
            }
            // Payments and the driver call follow the same order as in the exact case; the
            // collections are cleared only when the driver call returns.
            AddPayments();
            try
            {
                if (Vendor == "atol")
                {
                    KKMAtol myKKM = KKMAtol.getInstance();
                    myKKM.driver.DeviceState();
                    myKKM.driver.SetPassword(kktpassword);
                    myKKM.driver.PrintCheck("Приход", Items, AtolPayments, ClientEmail, ClientPhone);
                }
                else if (Vendor == "shtrih")
                {
                    KKMShtrih myKKM = KKMShtrih.getInstance();
                    myKKM.driver.DeviceState();
                    myKKM.driver.SetPassword(kktpassword);
                    myKKM.driver.PrintCheck("Приход", Items, ShtrihPayments, ClientEmail, ClientPhone);
                }
                Items.Clear();
                AtolPayments.Clear();
                ShtrihPayments.Clear();
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "Ошибка драйвера ККТ");
            }

            }
    }

    /// <summary>
    /// Sums the selected entry's payments into cash (CashByMoney true) and everything else, and
    /// adds at most one entry per kind for the configured vendor. Atol entries carry the sum with
    /// TypeClose 0 for cash and 1 for the rest; Shtrih entries put cash in Summ1 and the rest in
    /// Summ2, on separate objects. A kind with no payments adds no entry. Payments go in as
    /// recorded and are not compared with the discounted receipt total.
    /// </summary>
    private void AddPayments()
    {
        decimal Cash = 0;
        bool AddCash = false, AddCard = false;
        decimal Card = 0;
        foreach (Interfases.CashInterface paym in Payments)
        {
            if (paym.CashByMoney)
            {
                Cash = Cash + paym.CashSum;
                AddCash = true;
            }
            else
            {
                Card = Card + paym.CashSum;
                AddCard = true;
            }
        }
        if (Vendor == "atol")
        {
            if (AddCash)
            {
                driverKKM.AtolPayment AtolPayment = new driverKKM.AtolPayment()
                {
                    TypeClose = 0,
                    Summ = Convert.ToDouble(Cash)
                };
                
                AtolPayments.Add(AtolPayment);
            }
            if (AddCard)
            {
                driverKKM.AtolPayment AtolPayment = new driverKKM.AtolPayment()
                {
                    TypeClose = 1,
                    Summ = Convert.ToDouble(Card)
                    
                };
                
                AtolPayments.Add(AtolPayment);
            }
        }
        else if (Vendor == "shtrih")
        {
            if (AddCash)
            {
                driverKKM.ShtrihPayment Payment = new driverKKM.ShtrihPayment()
                {
                    Summ1 = Convert.ToDouble(Cash)
                };
                
                ShtrihPayments.Add(Payment);
            }
            if (AddCard)
            {
                driverKKM.ShtrihPayment Payment = new driverKKM.ShtrihPayment()
                {
                    Summ2 = Convert.ToDouble(Card)
                };
                
                ShtrihPayments.Add(Payment);
            }
        }
    }

    /// <summary>
    /// Maps the item's VAT type to a receipt rate: 10% above and 10% internal both give vat10, and
    /// any type not listed gives vat18. Only none, vat0, vat10 and vat18 are ever returned.
    /// </summary>
    private static NumberTax GetTax(Interfases.ItemInterface i)
    {
        NumberTax Tax;
        if (i.ItemVat.type == Vat.VAT_NONE) Tax = NumberTax.none;
        else if (i.ItemVat.type == Vat.VAT_0) Tax = NumberTax.vat0;
        else if (i.ItemVat.type == Vat.VAT_10_ABOVE) Tax = NumberTax.vat10;
        else if (i.ItemVat.type == Vat.VAT_18_ABOVE) Tax = NumberTax.vat18;
        else if (i.ItemVat.type == Vat.VAT_10_INTERNAL) Tax = NumberTax.vat10;
        else Tax = NumberTax.vat18;
        return Tax;
    }

    /// <summary>
    /// Mutable working copy of a receipt line; AddProductsFromCollection lowers TotalPrice in place
    /// and may split a unit off into a new instance.
    /// </summary>
    public class ItemForPrint
    {
        public string Name { get; set; }
        public decimal TotalPrice { get; set; }
        public decimal Quantity { get; set; }
        public NumberTax Tax { get; set; }
    }

    /// <summary>
    /// Rates written to driver items. The driver receives Tax.ToString(), the member name such as
    /// "vat10", not the number or the Description text, so renaming a member changes what the
    /// driver gets.
    /// </summary>
    public enum NumberTax
    {
        [System.ComponentModel.Description("0%")]
        vat0 = 0,
        [System.ComponentModel.Description("10%")]
        vat10 = 1, // НДС чека по ставке 10%
        [System.ComponentModel.Description("18%")]
        vat18 = 2, // НДС чека по ставке 18%
        [System.ComponentModel.Description("Без НДС")]
        none = 3, // без НДС
        [System.ComponentModel.Description("10/110")]
        vat110 = 4,
        [System.ComponentModel.Description("18/118")]
        vat118 = 5
    }

    /// <summary>
    /// Electronic-only receipt: lines and discounts are built as in PrintRecieptButton_Click, and
    /// Atol receives PrintElectronCheck. For Shtrih-M a message says a paper receipt is required.
    /// When a fixed amount is present, the receipt goes through AddProductsFromCollection, which
    /// calls PrintCheck for either vendor.
    /// </summary>
    private void ElectronCheck_Click(object sender, RoutedEventArgs e)
        {
            PrintRecieptButton.IsOpen = false;
            ObservableCollection<ItemForPrint> ItemsForPrint = new ObservableCollection<ItemForPrint>();
            Items.Clear(); //позиции и оплаты прошлого чека, если он не напечатан
            AtolPayments.Clear();
            ShtrihPayments.Clear();
            try
            {
                decimal Itog = 0, Discount = 0, DiscountPercent = 0;
                int Count = 0, ItemCount = 0;
                bool IsDiscount = false, IsDiscountPercent = false, IsDiscountPercentWork = false;
                foreach (Interfases.ItemInterface item in Parts)
                {
                    ItemCount += item.ItemAmount;
                    Count++;
                    ItemForPrint ItemToPrint = new ItemForPrint()
                    {
                        Name = item.ItemName,
                        TotalPrice = item.ItemTotalWithVat,
                        Quantity = item.ItemAmount,
                        Tax = GetTax(item)
                    };
                    ItemsForPrint.Add(ItemToPrint);
                }

                foreach (Interfases.ItemInterface item in Works)
                {
                    ItemCount += item.ItemAmount;
                    Count++;
                    ItemForPrint ItemToPrint = new ItemForPrint()
                    {
                        Name = item.ItemName,
                        TotalPrice = item.ItemTotalWithVat,
                        Quantity = item.ItemAmount,
                        Tax = GetTax(item)
                    };
                    ItemsForPrint.Add(ItemToPrint);
                }

                if (Discounts.Count > 0)
                {
                    foreach (Interfases.DiscountAdditionInterface addition in Discounts.Where(t => t.DAIDescription.Contains("сумма")))
                    {
                        if (addition.DAIIsDiscount)
                            Discount += addition.DAIAmount;
                        else
                            Discount -= addition.DAIAmount;
                        IsDiscount = true;
                    }
                    foreach (Interfases.DiscountAdditionInterface addition in Discounts.Where(t => t.DAIDescription.Contains("% от полной")))
                    {
                        if (addition.DAIIsDiscount)
                            DiscountPercent += addition.DAIAmount;
                        else
                            DiscountPercent -= addition.DAIAmount;
                        IsDiscountPercent = true;
                    }
                    foreach (Interfases.DiscountAdditionInterface addition in Discounts.Where(t => t.DAIDescription.Contains("% от стоимости работ")))
                    {
                        if (addition.DAIIsDiscount)
                            DiscountPercent += addition.DAIAmount;
                        else
                            DiscountPercent -= addition.DAIAmount;
                        IsDiscountPercent = true;
                        IsDiscountPercentWork = true;
                    }
                }
                NumberTax Tax = NumberTax.none;
                if (IsDiscount)
                {
                    if (IsDiscountPercent)
                    {
                        decimal DiscountNumValue = (decimal.One - DiscountPercent / 100);
                        decimal Sum = 0;
                        foreach (ItemForPrint Ifp in ItemsForPrint.Skip(IsDiscountPercentWork ? Parts.Count : 0))
                        {
                            Sum += Ifp.TotalPrice;
                        }
                        Discount = Discount + Sum - Sum * DiscountNumValue;

                        Discount = GetRound(Discount);
                        AddProductsFromCollection(ItemsForPrint, ref Itog, Discount, ref ItemCount, Count, ref Tax);
                    }
                    else
                    {
                        AddProductsFromCollection(ItemsForPrint, ref Itog, Discount, ref ItemCount, Count, ref Tax);
                    }
                }
                else if (IsDiscountPercent)
                {
                    foreach (Interfases.ItemInterface item in Parts)
                    {
                        // A percent of works leaves parts at full price through a factor of 1, so
                        // both percent cases share this one path.
                        decimal DiscountNumValue = IsDiscountPercentWork ? decimal.One : (decimal.One - DiscountPercent / 100);
                        decimal ItemItog = ((item.ItemTotalWithVat * DiscountNumValue) - (Discount / ItemCount));
                        decimal SingleItog = ItemItog / item.ItemAmount;
                        SingleItog = GetRound(SingleItog);
                        Tax = GetTax(item);

                        driverKKM.Item Item = new driverKKM.Item()
                        {
                            Name = item.ItemName,
                            Quantity = item.ItemAmount,
                            Price = Convert.ToDouble(SingleItog),
                            TaxNumber = Tax.ToString()
                        };

                        Items.Add(Item);
                        Itog = Itog + ItemItog;
                    }
                    foreach (Interfases.ItemInterface item in Works)
                    {
                        decimal DiscountNumValue = (decimal.One - DiscountPercent / 100);
                        decimal ItemItog = ((item.ItemTotalWithVat * DiscountNumValue) - (Discount / ItemCount));
                        decimal SingleItog = ItemItog / item.ItemAmount;
                        SingleItog = GetRound(SingleItog);
                        Tax = GetTax(item);

                        driverKKM.Item Item = new driverKKM.Item()
                        {
                            Name = item.ItemName,
                            Quantity = item.ItemAmount,
                            Price = Convert.ToDouble(SingleItog),
                            TaxNumber = Tax.ToString()
                        };
                        Items.Add(Item);
                        Itog = Itog + ItemItog;
                    }
                    AddPayments();
                    try
                    {
                        if (Vendor == "atol")
                        {
                            KKMAtol myKKM = KKMAtol.getInstance();
                            myKKM.driver.DeviceState();
                            myKKM.driver.SetPassword(kktpassword);
                            myKKM.driver.PrintElectronCheck("Приход", Items, AtolPayments, ClientEmail, ClientPhone);
                        }
                        else if (Vendor == "shtrih")
                        {
                            // The lines and payments are still cleared below, so nothing is kept
                            // for this vendor.
                            MessageBox.Show("В ККТ Штрих-М отправка только электронного чека невозможна.\nПечать бумажного чека обязательна, нажмите \"Печатать чек\"");
                        }
                        Items.Clear();
                        AtolPayments.Clear();
                        ShtrihPayments.Clear();
                    }
                    catch (Exception exception)
                    {
                        MessageBox.Show(exception.Message, "Ошибка драйвера ККТ");
                    }

                }
                else
                {
                    foreach (Interfases.ItemInterface item in Parts)
                    {
                        decimal SingleItog = item.ItemTotalWithVat / item.ItemAmount;
                        decimal ItemItog = item.ItemTotalWithVat;

                        SingleItog = GetRound(SingleItog);
                        Tax = GetTax(item);

                        driverKKM.Item Item = new driverKKM.Item()
                        {
                            Name = item.ItemName,
                            Quantity = item.ItemAmount,
                            Price = Convert.ToDouble(SingleItog),
                            TaxNumber = Tax.ToString()
                        };

                        Items.Add(Item);
                        Itog = Itog + ItemItog;
                    }
                    foreach (Interfases.ItemInterface item in Works)
                    {
                        decimal SingleItog = item.ItemTotalWithVat / item.ItemAmount;
                        decimal ItemItog = item.ItemTotalWithVat;

                        SingleItog = GetRound(SingleItog);
                        Tax = GetTax(item);

                        driverKKM.Item Item = new driverKKM.Item()
                        {
                            Name = item.ItemName,
                            Quantity = item.ItemAmount,
                            Price = Convert.ToDouble(SingleItog),
                            TaxNumber = Tax.ToString()
                        };

                        Items.Add(Item);
                        Itog = Itog + ItemItog;
                    }
                    AddPayments();
                    try
                    {
                        if (Vendor == "atol")
                        {
                            KKMAtol myKKM = KKMAtol.getInstance();
                            myKKM.driver.DeviceState();
                            myKKM.driver.SetPassword(kktpassword);
                            myKKM.driver.PrintElectronCheck("Приход", Items, AtolPayments, ClientEmail, ClientPhone);
                        }
                        else if (Vendor == "shtrih")
                        {
                            MessageBox.Show("В ККТ Штрих-М отправка только электронного чека невозможна.\nПечать бумажного чека обязательна, нажмите \"Печатать чек\"");
                        }
                        Items.Clear();
                        AtolPayments.Clear();
                        ShtrihPayments.Clear();
                    }
                    catch (Exception exception)
                    {
                        MessageBox.Show(exception.Message, "Ошибка драйвера ККТ");                      
                    }
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "Ошибка драйвера ККТ");
            }
        }

        /// <summary>
        /// Reloads whichever list repare marks as shown, starting again from the first page.
        /// </summary>
        private void Reload_Click(object sender, RoutedEventArgs e)
        {
            if (repare)
                loadRepairsAsync();
            else
                loadSalesAsync();
        }

        /// <summary>
        /// Shows the update dialog modally; only a true result starts Updater.exe from the
        /// application folder, with that folder as working directory, and this window keeps
        /// running. Process.Start throws if the file is missing, and nothing here catches it.
        /// </summary>
        private void UpdateLink_Click(object sender, RoutedEventArgs e)
        {
            var Upwindow =new UpdateWindow();
             bool? dialogResult = Upwindow.ShowDialog();
             if (dialogResult == true)
             {
                string UpdaterPath = AppDomain.CurrentDomain.BaseDirectory + "Updater.exe";
                Process.Start(new ProcessStartInfo(UpdaterPath) { WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory });
             }
        } 

    }
}
