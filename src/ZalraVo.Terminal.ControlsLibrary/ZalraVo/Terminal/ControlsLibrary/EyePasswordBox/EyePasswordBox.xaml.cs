/*
 * A password input with an eye icon that reveals the text while pressed, plus a stored-password
 * mode. When PasswordStr is set from outside to a non-empty value, the box is filled with a
 * placeholder string and the stored flag is raised. The user's first edit strips the placeholder
 * and leaves that mode. The box's change handler and the PasswordStr change callback feed each
 * other, and two flags plus an equality check stop them from looping.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using ZalraVo.Terminal.Misc.BitmapTools;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.ControlsLibrary.EyePasswordBox
{
	public partial class EyePasswordBox : UserControl
	{
		public event Action PasswordChanged;


		/// <summary>
		/// Loaded once per type from localized resources, using the culture that is current when
		/// the type initializes.
		/// </summary>
		private static BitmapSource BlackEye = BitmapTools.GetBitmapSourceFromHBitmap(LocalizeDictionary.Instance.GetLocalizedObject<System.Drawing.Bitmap>("StringsResources", "Icons", "eye_16x16", System.Globalization.CultureInfo.CurrentCulture));
		private static BitmapSource WhiteEye = BitmapTools.GetBitmapSourceFromHBitmap(LocalizeDictionary.Instance.GetLocalizedObject<System.Drawing.Bitmap>("StringsResources", "Icons", "eye_16x16_white", System.Globalization.CultureInfo.CurrentCulture));
		private static BitmapSource BlueEye = BitmapTools.GetBitmapSourceFromHBitmap(LocalizeDictionary.Instance.GetLocalizedObject<System.Drawing.Bitmap>("StringsResources", "Icons", "eye_16x16_blue", System.Globalization.CultureInfo.CurrentCulture));

		/// <summary>
		/// Returns the black eye under the VSDark theme and the white eye under any other theme.
		/// </summary>
		private static BitmapSource RegularEye
		{
			get
			{
				if (Config.Instance.ThemeConfig.CurrentThemeId != Config.ThemeID.VSDark)
					return WhiteEye;
				else
					return BlackEye;
			}
		}

		private bool _isStoredPassword;
		/// <summary>
		/// True only while the placeholder is being written, so the change event it triggers isn't
		/// mistaken for a user edit.
		/// </summary>
		private bool _settingStoredPassword = false;

		public bool IsStoredPassword => _isStoredPassword;

		public EyePasswordBox()
		{
			InitializeComponent();
			ImgEye.Source = RegularEye;
		}

		private void txtPasswordbox_PasswordChanged(object sender, RoutedEventArgs e)
		{
			// Runs on the first user edit in stored mode. Setting Password below re-enters this
			// handler with the flag already cleared.
			if (!_settingStoredPassword && _isStoredPassword)
			{
				_isStoredPassword = false;
				var newPass = txtPasswordbox.Password;
				if (newPass.Length > 0)
				{
					// Removes every placeholder character, including any the user typed. For
					// example, typing "a" after the ten placeholders leaves "a", while a backspace
					// leaves nine placeholders, which become empty.
					txtPasswordbox.Password = newPass.Replace(_storedPassChar, "");
					SetPasswordCursorToTheEnd();
				}
				else
				{
					txtPasswordbox.Password = string.Empty;
				}
			}

			// The eye is shown only for non-empty typed text, never over the placeholder.
			if (txtPasswordbox.Password.Length > 0 && !_isStoredPassword)
				ImgEye.Visibility = Visibility.Visible;
			else
				ImgEye.Visibility = Visibility.Hidden;

			// In stored mode PasswordStr keeps the real value, and the placeholder is never
			// written back to it.
			if (!_isStoredPassword)
				PasswordStr = txtPasswordbox.Password;

			PasswordChanged?.Invoke();
			
		}

		private void ImgShowHide_MouseLeave(object sender, MouseEventArgs e)
		{
			HidePassword();
		}

		private void ImgShowHide_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			ShowPassword();
		}

		private void ImgShowHide_PreviewMouseUp(object sender, MouseButtonEventArgs e)
		{
			HidePassword();
		}

		private void ShowPassword()
		{
			ImgEye.Source = BlueEye;
			txtVisiblePasswordbox.Visibility = Visibility.Visible;
			txtPasswordbox.Visibility = Visibility.Collapsed;

			// The text is copied when the icon is pressed; HidePassword doesn't copy anything
			// back.
			txtVisiblePasswordbox.Text = txtPasswordbox.Password;
		}

		private void HidePassword()
		{
			ImgEye.Source = RegularEye;
			txtVisiblePasswordbox.Visibility = Visibility.Collapsed;
			txtPasswordbox.Visibility = Visibility.Visible;
			// Focus returns to the password box when the mouse is released or the pointer leaves
			// the icon.
			txtPasswordbox.Focus();
		}

		public static readonly DependencyProperty PasswordStrProperty =
			DependencyProperty.Register("PasswordStr", typeof(string), typeof(EyePasswordBox),
										new PropertyMetadata(OnPasswordStrPropertyChanged));

		public string PasswordStr
		{
			get { return (string)GetValue(PasswordStrProperty); }
			set { SetValue(PasswordStrProperty, value); }
		}
		
		private static void OnPasswordStrPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			var box = sender as EyePasswordBox;
			if (box != null)
			{
				box.OnPasswordStrChanged((string)e.OldValue, (string)e.NewValue);
			}
		}


		public static string StoredPassToShow = "●●●●●●●●●●";
		private static string _storedPassChar = "●";

		private void OnPasswordStrChanged(string oldValue, string newValue)
		{
			// When the change handler writes the box's own text back to PasswordStr, the values
			// are equal and this stops the loop.
			if (txtPasswordbox.Password != newValue)
			{
				if (string.IsNullOrEmpty(newValue))
				{
					// Cleared before the box is emptied, so the resulting change event is treated
					// as ordinary input.
					_isStoredPassword = false;
					txtPasswordbox.Password = string.Empty;
				}
				else
				{
					_settingStoredPassword = true;
					_isStoredPassword = true;

					// Puts the placeholder in the box, never the real password, which is kept only
					// in PasswordStr.
					txtPasswordbox.Password = StoredPassToShow;

					SetPasswordCursorToTheEnd();

					_settingStoredPassword = false;
				}
			}
		}

		// Workaround: set editing pointer to the end
		private void SetPasswordCursorToTheEnd()
		{
			// Calls the non-public Select(start, length) with (Length, 0) to place the caret at
			// the end; if the method isn't found, nothing happens.
			txtPasswordbox.GetType().GetMethod("Select", BindingFlags.NonPublic | BindingFlags.Instance)?.Invoke(txtPasswordbox, new Object[] { txtPasswordbox.Password.Length, 0 });
		}

		public void SelectAll()
		{
			txtPasswordbox.SelectAll();
		}
	}
}
