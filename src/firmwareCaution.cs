/*
 * Confirmation dialog that positions itself from Native.XPos and Native.YPos and sets its message,
 * Cancel visibility and margins from MainWindow._Window1.updateMode. changePos reads that mode, so
 * it must run after the mode is set for the layout to match. OK sets updateMode to "go" and Cancel
 * leaves it unchanged, so the mode read afterwards tells which button closed the dialog. Hover
 * handlers swap in the main window's shared button images.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
namespace LormeDex
{
	public partial class firmwareCaution : System.Windows.Window
	{
		public firmwareCaution()
		{
			InitializeComponent();
		}

		public void changePos()
		{
			// Fixed offset from the stored position, e.g. XPos 100 gives Left 590.
			Left = Native.XPos + 490.0;
			Top = Native.YPos + 200.0;
			// Reset on every call so each branch starts from a 16pt title with a 3px left margin
			// and unshifted panel and OK text, not from the layout of a previous mode.
			noticeTitle.Margin = new System.Windows.Thickness(3.0, 0.0, 0.0, 0.0);
			noticeTitle.FontSize = 16.0;
			panelTitle.Margin = new System.Windows.Thickness(0.0);
			btnOK.Margin = new System.Windows.Thickness(0.0);
			// "yes" and "restore" show Cancel; "no" and any unrecognised mode hide it.
			if (MainWindow._Window1.updateMode == "yes")
			{
				noticeTitle.Text = LormeDex.Native.updateFirmwareString;
				noticeTitle.FontSize = 12.0;
				btnCancel.Visibility = System.Windows.Visibility.Visible;
				// The top margin of 7 paired with a bottom of -7 moves the title down 7px without
				// changing the height it takes.
				noticeTitle.Margin = new System.Windows.Thickness(3.0, 7.0, 0.0, -7.0);
				btnOK.Text = "OK";
			}
			else
			{
				// Every mode except "no" returns from inside this block, so the code after it runs
				// only for "no".
				if (!(MainWindow._Window1.updateMode == "no"))
				{
					if (MainWindow._Window1.updateMode == "restore")
					{
						noticeTitle.Text = "Load default Key Matrix !";
						btnOK.Text = "OK";
						btnCancel.Visibility = System.Windows.Visibility.Visible;
						panelTitle.Margin = new System.Windows.Thickness(0.0, 8.0, 0.0, -8.0);
					}
					else
					{
						noticeTitle.Text = LormeDex.Native.Error;
						btnOK.Text = "OK";
						btnCancel.Visibility = System.Windows.Visibility.Collapsed;
						// The error layout moves the panel 8px right and 15px down.
						panelTitle.Margin = new System.Windows.Thickness(8.0, 15.0, -8.0, -15.0);
					}
					return;
				}
				noticeTitle.Text = LormeDex.Native.already;
				btnOK.Text = "OK";
				btnOK.Margin = new System.Windows.Thickness(0.0, 5.0, 0.0, -5.0);
				btnCancel.Visibility = System.Windows.Visibility.Collapsed;
				panelTitle.Margin = new System.Windows.Thickness(0.0, 8.0, 0.0, -8.0);
			}
		}

		private void cancelClick(object sender, System.Windows.RoutedEventArgs e)
		{
			// Hide rather than Close, so the same window can be shown again.
			Hide();
		}

		private void createClick(object sender, System.Windows.RoutedEventArgs e)
		{
			MainWindow._Window1.updateMode = "go";
			Hide();
		}

		private void imgCancel_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
		{
			imgCancel.Source = MainWindow._Window1.btnOff;
			txtCancel.Foreground = Brushes.Gray;
		}

		private void imgCancel_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
		{
			imgCancel.Source = MainWindow._Window1.btnOver;
			// Orange hover text colour.
			txtCancel.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, 255,
				119, 0));
		}

		private void imgSave_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
		{
			imgSave.Source = MainWindow._Window1.btnOff;
		}

		private void imgSave_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
		{
			imgSave.Source = MainWindow._Window1.btnOver;
		}
	}
}
