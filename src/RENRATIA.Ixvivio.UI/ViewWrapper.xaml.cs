/*
 * Exposes the main view declared in its XAML and disposes that view when it is disposed itself.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace RENRATIA.Ixvivio.UI
{
   /// <summary>
   /// Interaktionslogik für ViewWrapper.xaml
   /// </summary>
   public partial class ViewWrapper : UserControl, IDisposable
   {
      public WebUI.MainView MainView => view;

      public ViewWrapper()
      {
         InitializeComponent();
      }

      public void Dispose() => view?.Dispose();
   }
}
