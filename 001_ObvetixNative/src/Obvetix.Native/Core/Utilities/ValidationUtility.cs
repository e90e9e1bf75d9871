using System.Globalization;
using System.Text.RegularExpressions;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Interfaces;

namespace Obvetix.Native.Core.Utilities
{
    /// <summary>
    /// Checks of what a member types in.
    /// </summary>
    public static class ValidationUtility
    {
        public const int PASSWORD_MIN_LENGTH = 8;

        /// <summary>
        /// Returns why the password is not complex enough, or an empty string when it is.
        /// </summary>
        public static string IsPasswordValidComplexity(IObvetixAPI api, string password)
        {
            if (string.IsNullOrEmpty(password))
                return api.Language.Localize(I18NTokenSection.general, I18NToken.Password_Missing, "Please enter a password");

            if (password.Length < PASSWORD_MIN_LENGTH)
                return string.Format(api.Language.Localize(I18NTokenSection.general, I18NToken.Password_Length_Format, "Password must be at least {0} characters"), PASSWORD_MIN_LENGTH);

            if (!password.Any(char.IsUpper))
                return api.Language.Localize(I18NTokenSection.general, I18NToken.Password_UpperRequired, "Password must contain an uppercase letter");

            if (!password.Any(char.IsLower))
                return api.Language.Localize(I18NTokenSection.general, I18NToken.Password_LowerRequired, "Password must contain a lowercase letter");

            if (!password.Any(c => !char.IsLetter(c)))
                return api.Language.Localize(I18NTokenSection.general, I18NToken.Password_ComplexRequired, "Password must contain a number or a symbol");

            return string.Empty;
        }

        public static bool IsSignificantlyEqualTo(this double value, double other) => Math.Abs(value - other) < 0.001;

        public static bool IsValidEmail(string text) =>
            !string.IsNullOrWhiteSpace(text) && Regex.IsMatch(text.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        public static bool IsValidInteger(string text) =>
            long.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out _);

        public static bool IsValidNumber(string text) =>
            double.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out _);

        /// <summary>
        /// A North American number: ten digits, optionally led by 1, in any usual punctuation.
        /// </summary>
        public static bool IsValidPhoneNumber(string text)
        {
            if (string.IsNullOrWhiteSpace(text) || !Regex.IsMatch(text, @"^[\d\s\-\.\(\)\+]+$"))
                return false;

            string digits = new string(text.Where(char.IsDigit).ToArray());
            return digits.Length == 10 || (digits.Length == 11 && digits[0] == '1');
        }
    }
}
