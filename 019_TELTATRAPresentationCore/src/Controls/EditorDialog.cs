/*
 * Sets up a topmost, centered, resizable RadWindow with a themed modal background and a starting
 * size of 500 by 400. Each activation reads the model again from the DataContext, which may be a
 * view model or a UserControl whose own DataContext is one. The model is kept only if it supports
 * undo, and closing drops the reference.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Csla.Core;
using Telerik.Windows.Controls;
using TELTATRA.PresentationCore.Interfaces;
using TELTATRA.PresentationCore.Resources;

namespace TELTATRA.PresentationCore.Controls;

/// <summary>
///     This class supports the display of a self contained RadWindow for presenting CRUD model information. Currently the control
///     supports the editing and management of a single instance.
/// </summary>
public class EditorDialog : RadWindow
{
    private ISupportUndo _model;

    public EditorDialog()
       : base()
  {
    IsTopmost = true;       
    WindowStartupLocation = WindowStartupLocation.CenterScreen;
    ModalBackground = new SolidColorBrush(Win911ThemeManager.Palette.PrimaryBackgroundColor);
    CanClose = true;
    CanMove = true;
    HideMinimizeButton = true;
    HideMaximizeButton = true;
    ResizeMode = ResizeMode.CanResize;
    WindowState = WindowState.Normal;
    Height = 400;
    Width = 500;
  }
  
  protected override void OnActivated(EventArgs e)
    {
      // Read again on every activation, so a DataContext changed while the window is open is
      // picked up.
      _model = GetModel();
      base.OnActivated(e);
    }

    protected override void OnClosed(WindowClosedEventArgs args)
    {
     _model = null;
     base.OnClosed(args);
    }

    private IWin911ViewModel GetViewModel()
    {
      if (DataContext == null) return null;

        var viewModel = DataContext as IWin911ViewModel;
        if (viewModel != null) return viewModel;

        // Falls back to a hosted view whose DataContext holds the view model; any other
        // DataContext type yields null.
        return (DataContext as UserControl)?.DataContext as IWin911ViewModel;
    }

    private ISupportUndo GetModel()
    {  
     return GetViewModel()?.Model as ISupportUndo;
    }

 }
