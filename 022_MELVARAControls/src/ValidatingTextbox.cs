using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;

//
// 	Source code for a validating text box, which can filter its input by
//  allowed and denied characters and check integer, decimal and text input.
//  Character filtering while typing is done in performKeyfiltering.
//
namespace MELVARA.Controls
{
	/// <summary>
	/// A text box that filters and validates its input.
	/// </summary>
	public class ValidatingTextbox : System.Windows.Forms.TextBox
	{
		/// <summary>
		/// None turns the check off. SoftValidation only highlights the box. HardValidation rolls
		/// back while typing or blocks leaving the box.
		/// </summary>
		public enum enuValidationMode 
		{ 
			None, 
			SoftValidation, 
			HardValidation 
		};

		/// <summary>
		/// Chooses which check Validate runs. Decimal also enables the digit-count filtering while
		/// typing.
		/// </summary>
		public enum enuValidationType 
		{ 
			None, 
			Integer, 
			Decimal, 
			Text
		};

		// settings
		private enuValidationMode 	_eTypingValidation;
		private enuValidationMode 	_eLostFocusValidation;
		private enuValidationType 	_eValidationType;

		// validation settings
		private string 				_strAllowedChars 				= string.Empty;
		private string 				_strDeniedChars 				= string.Empty;
		private string 				_strLastValidText 				= "";
		private int 					_iLastValidSelectionStart;
		private int 					_iLastValidSelectionLength;
		private bool 					_fValidating;
		
		// validation setting for specific kind of validation type
		private bool 					_blnValidateEmpty 				= true;
		private int 					_intMin 						= int.MinValue;
		private int 					_intMax 						= int.MaxValue;
		/// <summary>
		/// -double.MaxValue is the lowest finite double, so by default no finite value fails the
		/// range check.
		/// </summary>
		private double 				_dblMin 						= -double.MaxValue;
		private double 				_dblMax 						= +double.MaxValue;
		private int 					_intDigitsBeforeDecimalPoint 	= 9;
		private int 					_intDigitsAfterDecimalPoint 	= 5;

		public ValidatingTextbox()
		{
		}
    
		public ValidatingTextbox.enuValidationMode TypingValidationMode
		{
			get { return _eTypingValidation; }
			set { _eTypingValidation = value; }
		}

		public ValidatingTextbox.enuValidationMode LostFocusValidationMode
		{
			get { return _eLostFocusValidation; }
			set { _eLostFocusValidation = value; }
		}

		public ValidatingTextbox.enuValidationType ValidationType
		{
			get { return _eValidationType; }
			set { _eValidationType = value; }
		}

		public bool ValidateEmptyText
		{
			get { return _blnValidateEmpty; }
			set { _blnValidateEmpty = value; } 
		}

		public string AllowedChars
		{
			get { return _strAllowedChars; }
			set { _strAllowedChars = value; }
		}

		public string DeniedChars
		{
			get { return _strDeniedChars; }
			set { _strDeniedChars = value; }
		}

		public int IntegerMinimum
		{
			get { return _intMin; }
			set { _intMin = value; }
		}

		public int IntegerMaximum
		{
			get { return _intMax; }
			set { _intMax = value; }
		}

		public double DecimalMinimum
		{
			get { return _dblMin; }
			set { _dblMin = value; }
		}

		public double DecimalMaximum
		{
			get { return _dblMax; }
			set { _dblMax = value; }
		}

		public int DecimalDigitsBeforeDecimalPoint
		{
			get { return _intDigitsBeforeDecimalPoint; }
			set { _intDigitsBeforeDecimalPoint = value; }
		}

		public int DecimalDigitsAfterDecimalPoint
		{
			get { return _intDigitsAfterDecimalPoint; }
			set { _intDigitsAfterDecimalPoint = value; }
		}

		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				// Text set from code is filtered the same way as typing: allowed characters first,
				// then denied ones. An empty list means that filter does not apply.
				string stripped = value;

				if (_strAllowedChars.Length > 0)
					stripped = filterAllowedChars(value);

				if (_strDeniedChars.Length > 0)
					stripped = filterOutDeniedChars(stripped);

				base.Text = stripped;
			}
		}

		/// <summary>
		/// Keeps only characters that appear in _strAllowedChars. Callers only use it when that
		/// list is not empty, because an empty list would remove everything.
		/// </summary>
		private string filterAllowedChars(string value)
		{
			string filtered = string.Empty;

			foreach (char ch in value)
				if (_strAllowedChars.IndexOf(ch) >= 0)
					filtered += ch;

			return filtered;
		}

		private string filterOutDeniedChars(string value)
		{
			StringBuilder stripped = new StringBuilder(value.Length);

			foreach (char ch in value)
				if (_strDeniedChars.IndexOf(ch) < 0)
					stripped.Append(ch);

			return stripped.ToString();
		}

		protected override void OnTextChanged(System.EventArgs e)
		{
			// Okay - this code is very qweird -it seems OnTextChanged can be call from lots of places
			// including assing a new value to the _text. This can cause a recursive situation. So there
			// is a flag to guard against this - but this is still quite dicy as code could attempt
			// to change the text from the inside or the outside.
			//
			// Might be nicer if you could have a non-event based solution to dealing with the two types
			// of validation - but that may be difficult in c#.
			if ( _fValidating == true ) return;

			// The flag is checked again inside the lock, so only one pass at a time sets it and
			// runs the filtering.
			lock(this)
			{
				if ( _fValidating == true ) return;
				try
				{
					_fValidating = true;

					int selStart 	= SelectionStart;
					int selLength 	= SelectionLength;
					// Assigning base.Text raises OnTextChanged again. The _fValidating flag makes
					// that nested call return at once, so the filtering runs only once. The
					// selection is saved first because replacing the text moves the caret.
					base.Text = performKeyfiltering(base.Text, SelectionStart, SelectionLength);
					SelectionStart = selStart;
					SelectionLength = selLength;

					if (_eTypingValidation == enuValidationMode.SoftValidation)
					{
						// in soft mode, we only cue the user when things don't match. This isn't
						// really useful - but useful for debuggin purposes
						if (Validate())
							disableWarning();
						else
							enableWarning();
					}
					else if (_eTypingValidation == enuValidationMode.HardValidation)
					{
						// in hard mode, we roll back the validation; a number still being typed is kept
						if (Validate() || ValidatePartialNumber())
						{
							_strLastValidText = base.Text;
							_iLastValidSelectionStart = SelectionStart;
							_iLastValidSelectionLength = SelectionLength;
							disableWarning();
						}
						else
						{
							// In hard mode a rejected edit is replaced by the last text that
							// was kept, and the caret is put back where it was then.
							// Nothing guards this through the empty string, so the field starts
							// from "".
							base.Text = _strLastValidText;
							SelectionStart = _iLastValidSelectionStart;
							SelectionLength = _iLastValidSelectionLength;
							disableWarning();
						}
						// In hard mode TextChanged subscribers are raised here and the method
						// returns, whether the edit was kept or rolled back.
						base.OnTextChanged(e);
						return;
					}

					base.OnTextChanged(e);
				}
				finally
				{
					_fValidating = false;
				}
			}
		}

		private string performKeyfiltering(string value, int intSelectionStart, int intSelectionLength)
		{
			string s = value;

			// keeping only the manually allowed characters if the user
			// has added the characters to this property
			if (_strAllowedChars.Length > 0)
				s = filterAllowedChars(s);
			// removing any manually denied characters if the user
			// has added the characters to this property
			if (_strDeniedChars.Length > 0)
				s = filterOutDeniedChars(s);

			// decimal digit boxes have extra restrictions. To count char by char is very inefficient
			// but should not be problem in our cases with few restricted characters. For finetunning
			// the decimal digit restrictions for a specic purpose a new class can be constructed either
			// by subclassing this class and modify the performKeyfiltering or extending this one
			if (_eValidationType == enuValidationType.Decimal)
			{
				
				// Both '.' and ',' become the culture's currency decimal separator. For example,
				// "1.5" turns into "1,5" under a culture that uses ','.
				s = s.Replace(".",System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator);
				s = s.Replace(",",System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator);
				

				// we can only have one ',' in a decimal box to be interpreted as a decimalpoint
				int idx = s.IndexOf(",");
				// Every ',' after the first is removed. For example, "1,2,3" becomes "1,23". This
				// only happens when the first ',' is not at index 0.
				int idx2 = 0;

				if (idx > 0)
				{
					idx2 = s.IndexOf(",",idx+1);
					while (idx2 > 0)
					{
						s = s.Substring(0,idx2) + s.Substring(idx2+1);
						idx2 = s.IndexOf(",",idx+1);
					}
				}
				// do we have a decimalpoint?
				if (s.Contains(Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator))
				{
					// yes! we split the decmial string onto two strings - one for the integer
					// part and one for the fraction, each cut down to its allowed number of digits
					String [] ar = s.Split(Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator.ToCharArray());
					// The integer part and the fraction are each cut to their digit limit. With
					// the defaults of 9 and 5, "1234567890,123456" becomes "123456789,12345".
					if (ar[0].Length > _intDigitsBeforeDecimalPoint)
					{
						ar[0] = ar[0].Substring(0,Math.Min(ar[0].Length,_intDigitsBeforeDecimalPoint));
					}
					if (ar[1].Length > _intDigitsAfterDecimalPoint)
					{
						ar[1] = ar[1].Substring(0,Math.Min(ar[1].Length,_intDigitsAfterDecimalPoint));
					}
					// combine the two substrings with a decimalpoint in it again
					s = ar[0] + Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator + ar[1];
				}
				else
				{
					// no decimalpoint in the string so all characters are before
					// decimal point by definition - just cut it down to the allowed digits
					s = s.Substring(0,Math.Min(s.Length,_intDigitsBeforeDecimalPoint));
				}
			}

			return s;
		}

		protected override void OnClick(System.EventArgs e)
		{
			// A click only moves the caret, so its position is recorded. A later rollback then
			// returns the caret to where the user put it.
			_iLastValidSelectionStart = SelectionStart;
			_iLastValidSelectionLength = SelectionLength;
			base.OnClick (e);
		}

		protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs ke)
		{
			// uupatre it if nothing changed text wise = just movement
			if (base.Text == _strLastValidText)
			{
				_iLastValidSelectionStart = SelectionStart;
				_iLastValidSelectionLength = SelectionLength;
			}
			base.OnKeyDown(ke);
		} 

		protected override void OnKeyUp(System.Windows.Forms.KeyEventArgs ke)
		{
			// uupatre it if nothing changed text wise = just movement
			if (base.Text == _strLastValidText)
			{
				_iLastValidSelectionStart = SelectionStart;
				_iLastValidSelectionLength = SelectionLength;
			}
			base.OnKeyUp(ke);
		}

		// when leaving a box, we validate against what
		// the user entered vs. the type. This handles any
		// situation where the user for instance types
		// a too high number
		protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
		{
			// Runs when focus leaves the box. Soft mode only marks the box. Hard mode also sets
			// e.Cancel, which keeps focus in the box until the value is valid.
			if (_eLostFocusValidation == enuValidationMode.SoftValidation)
			{
				// soft validation simply marks a problem in the box
				if (Validate() == false)
					enableWarning();
				else 
					disableWarning(); 
			}

			if (_eLostFocusValidation == enuValidationMode.HardValidation)
			{
				// hard validation cancel the leavi if on
				// incorrect values are entered
				if (Validate() == false)
				{
					enableWarning();
					e.Cancel = true;
				}
				else 
					disableWarning();
			}

			base.OnValidating (e);

		}

		/// <summary>
		/// Any type without its own case is treated as valid.
		/// </summary>
		private bool Validate()
		{
			bool retval = false;
			switch (_eValidationType)
			{
				case enuValidationType.None:		
					retval = true;		
					break;
				case enuValidationType.Integer:	
					retval = ValidateInteger();		
					break;
				case enuValidationType.Decimal:	
					retval = ValidateDecimal();		
					break;
				case enuValidationType.Text:		
					retval = ValidateText();		
					break;
				default:									
					retval = true;		
					break;
			}
			return retval;
		}

		private bool ValidateInteger()
		{
			// Empty text counts as valid when ValidateEmptyText is set. Otherwise TryParse fails
			// on "" and the text is rejected.
			if (_blnValidateEmpty && Text == String.Empty) return true;
			int number;
			if (int.TryParse(Text, out number))
			{
				if (number >= _intMin && number <= _intMax)
					return true;
			}
			return false;
		}

		private bool ValidateDecimal()
		{
			if (_blnValidateEmpty && Text == String.Empty) return true;
			double number;
			// double.TryParse uses the current culture. That matches the separator substitution
			// done while typing, so "1,5" parses under a ',' culture.
			if (double.TryParse(Text, out number))
			{
				if (number >= _dblMin && number <= _dblMax)
					return true;
			}
			return false;
		}

		/// <summary>
		/// A number on its way into the range while it is typed: a lone minus sign, or a value that
		/// more digits still bring into the range (below a positive minimum, above a negative
		/// maximum). The lost-focus validation checks the whole value.
		/// </summary>
		private bool ValidatePartialNumber()
		{
			bool integer = _eValidationType == enuValidationType.Integer;
			if (!integer && _eValidationType != enuValidationType.Decimal) return false;
			double min = integer ? _intMin : _dblMin;
			double max = integer ? _intMax : _dblMax;
			int intNumber = 0;
			double number = 0;
			if (integer ? int.TryParse(Text, out intNumber) : double.TryParse(Text, out number))
			{
				if (integer) number = intNumber;
				return (0 <= number && number < min) || (max < number && number <= 0);
			}
			return Text == Thread.CurrentThread.CurrentCulture.NumberFormat.NegativeSign && min < 0;
		}

		private bool ValidateText()
		{
			// validation of the text as a whole here
			// for verifying if you can do with the keyfiltering functions or the _maxLength
			// property of the box
			bool retval = true;

			// aggregating through && all the possible validation outcomes through each
			// if there are any _strAllowedChars or _strDeniedChars set on the box
			// this is surely going to be overkill and should be done on keyfiltering

			if (_strAllowedChars.Length > 0)
				retval &= (Text == filterAllowedChars(Text));
			if (_strDeniedChars.Length > 0)
				retval &= (Text == filterOutDeniedChars(Text));
			// if a _maxLength is added to the box this will be checked
			if (base.MaxLength != 0)
				retval &= (Text.Length <= base.MaxLength);

			return retval;
		}

		// using this private functions, we make a graphic warning in the box when we are
		// in a warning state - not changing but making the regular properties valuse which
		// substantially contrast the original ones (making it red, fat and sure weird)
		private void enableWarning()
		{
			BackColor = System.Drawing.Color.Salmon;
			// Font objects cannot be changed, so each state switch builds a new Font from the
			// current one with only the style changed.
			Font = new Font(Font, FontStyle.Bold);
		}

		private void disableWarning()
		{
			BackColor = SystemColors.Window;
			Font = new Font ( Font, FontStyle.Regular );
		}
	   
	}
}
