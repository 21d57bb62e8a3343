/*
 * Shows a dialog where the user picks one sheet name from a combo box. The selection is tracked in
 * a private field as it changes and is copied to SelectedSheetName only when OK is pressed, while
 * Cancel clears it. DialogResult tells the caller which button closed the window.
 */
namespace ExcelToEcore.UI
{
    using GeneralWinUtils.Commands;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaktionslogik für SheetSelectionWindow.xaml
    /// </summary>
    public partial class SheetSelectionWindow : Window
    {
        private List<string> sheetNames;
        public List<string> SheetNames
        {
            get { return sheetNames; }
            // Replacing the list is what refreshes the combo box. Adding items to the same List<T>
            // later does not, since it raises no change notifications.
            set
            {
                sheetNames = value;
                cb_sheet_names.ItemsSource = sheetNames;
            }
        }

        public string SelectedSheetName { get; private set; }
        private string selectedSheetName;

        public SheetSelectionWindow()
        {
            // Assigned to the field and not the property, because cb_sheet_names does not exist
            // until InitializeComponent runs.
            sheetNames = new List<string>();

            InitializeComponent();
            InitContent();
        }

        private void InitContent()
        {
            cb_sheet_names.SelectionChanged += Cb_sheet_names_SelectionChanged;

            btn_OK.Command = new RelayCommand(
            x =>
            {
                SelectedSheetName = selectedSheetName;
                DialogResult = true;
                Close();
            },
            x => true);

            btn_CANCEL.Command = new RelayCommand(
            x =>
            {
                SelectedSheetName = null;
                DialogResult = false;
                Close();
            },
            x => true);
        }

        private void Cb_sheet_names_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cb_sheet_names.SelectedItem != null)
                selectedSheetName = cb_sheet_names.SelectedItem.ToString();
            else
                selectedSheetName = null;
        }
    }
}
