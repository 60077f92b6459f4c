/*
 * Turns any ListDataInterface item, kept in Item, into a row: its title, its status text and
 * colour, and its total and paid amounts with two decimals, so 5 shows as 5.00.
 */
using System.Windows.Controls;
using RenraVik.Interfases;

namespace RenraVik
{
    /// <summary>
    /// Строка списка заказов и продаж
    /// </summary>
    public partial class OperationListItem : UserControl
    {
        public ListDataInterface Item { get; private set; }

        public OperationListItem(ListDataInterface Item)
        {
            InitializeComponent();
            this.Item = Item;
            TitleText.Text = Item.GetTitle();
            StatusText.Text = Item.GetStatusName();
            StatusText.Foreground = Item.GetStatucColor();
            TotalText.Text = "Сумма: " + Item.GetTotal().ToString("0.00");
            PayedText.Text = "Оплачено: " + Item.GetPayed().ToString("0.00");
        }
    }
}
