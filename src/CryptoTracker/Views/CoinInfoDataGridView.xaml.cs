/*
 * Code-behind for a MAUI content view whose layout comes from its XAML.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;


namespace CryptoTracker.Views
{
    public partial class CoinInfoDataGridView : ContentView
    {
        public CoinInfoDataGridView()
        {
            // Builds the child controls declared in the XAML; they are not created without it.
            InitializeComponent();
        }
    }
}
