/*
 * Key filters for WPF text inputs. Each public is* method first stores the current Shift state in
 * the shared _issymbol flag. It then returns false for keys that belong in that kind of field and
 * true for all others, and most of them fall back to isAlphanumeric. isAddress and isCity reuse
 * the isCompanyName rules. The private helpers read the flag and rely on SetIsSymbol having run
 * first.
 */
using System.Windows.Input;

namespace Launcherv1.Classes
{
    public static class KeysContraints
    {
        private static bool _issymbol;

        /// <summary>
        /// The public checks overwrite this flag through SetIsSymbol, so a value set from outside
        /// lasts only until the next check.
        /// </summary>
        public static bool isSymbol
        {
            get { return _issymbol; }
            set { _issymbol = value; }
        }

        private static void SetIsSymbol()
        {
            // Either Shift key counts, and a shifted key is treated as a symbol.
            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            {
                _issymbol = true;
            }
            else
            {
                _issymbol = false;
            }
        }

        /// <summary>
        /// Without Shift, letters, top-row digits, numpad digits and Tab give false. With Shift,
        /// only letters give false, because shifted top-row digits produce symbols. Every other key
        /// gives true.
        /// </summary>
        private static bool isAlphanumeric(KeyEventArgs e)
        {
            if (!_issymbol)
            {
                if ((e.Key >= Key.A && e.Key <= Key.Z)
                    || (e.Key >= Key.D0 && e.Key <= Key.D9)
                    || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
                    || e.Key == Key.Tab)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                if (e.Key >= Key.A && e.Key <= Key.Z)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        public static bool isZipCode(KeyEventArgs e)
        {
            SetIsSymbol();
            // OemMinus passes whether or not Shift is held, and other keys follow the
            // isAlphanumeric rules.
            if (e.Key == Key.OemMinus)
            {
                return false;
            }
            else
            {
                return isAlphanumeric(e);
            }
        }

        public static bool isPhoneNumber(KeyEventArgs e)
        {
            SetIsSymbol();
            // Without Shift, only minus and digits pass. With Shift, only D9, D0 and OemPlus pass
            // (on a US layout these are "(", ")" and "+"), so shifted letters give true.
            if (!_issymbol)
            {
                if (e.Key == Key.OemMinus
                    || (e.Key >= Key.D0 && e.Key <= Key.D9)
                    || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                if (e.Key == Key.D9
                    || e.Key == Key.D0
                    || e.Key == Key.OemPlus)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        public static bool isAddress(KeyEventArgs e)
        {
            return isCompanyName(e);
        }

        public static bool isCity(KeyEventArgs e)
        {
            return isCompanyName(e);
        }

        public static bool isCompanyName(KeyEventArgs e)
        {
            SetIsSymbol();
            if (!_issymbol)
            {
                // Adds minus, comma, quote, period and the slash/question key to the unshifted
                // alphanumeric set.
                if (e.Key == Key.OemMinus
                    || e.Key == Key.OemComma
                    || e.Key == Key.OemQuotes
                    || e.Key == Key.OemPeriod
                    || e.Key == Key.OemQuestion)
                {
                    return false;
                }
                else
                {
                    return isAlphanumeric(e);
                }
            }
            else
            {
                // With Shift, D9, D0 and D7 pass ("(", ")" and "&" on a US layout) along with
                // letters.
                if (e.Key == Key.D9
                    || e.Key == Key.D0
                    || e.Key == Key.D7)
                {
                    return false;
                }
                else
                {
                    return isAlphanumeric(e);
                }
            }
        }

        public static bool isWebsite(KeyEventArgs e)
        {
            SetIsSymbol();
            if (!_issymbol)
            {
                if (e.Key == Key.OemMinus
                    || e.Key == Key.OemPeriod
                    || e.Key == Key.OemQuestion)
                {
                    return false;
                }
                else if (e.Key == Key.Space)
                {
                    return true;
                }
                else
                {
                    return isAlphanumeric(e);
                }
            }
            else
            {
                // With Shift, OemMinus and Oem1 pass ("_" and ":" on a US layout) along with
                // letters.
                if (e.Key == Key.OemMinus
                    || e.Key == Key.Oem1)
                {
                    return false;
                }
                else
                {
                    return isAlphanumeric(e);
                }
            }
        }

        private static bool isGoingtoPasteString(string s, string basis)
        {
            return false;
        }

        private static string EvaluatePastedString(string s)
        {
            return "";
        }
    }
}
