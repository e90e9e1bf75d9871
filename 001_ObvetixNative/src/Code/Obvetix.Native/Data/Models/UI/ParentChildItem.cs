/*
 * Represents one child row in the parent profile form. It holds the birth year and gender inputs
 * and their error flags. OnPropertyChanged keeps the error flags in step with the inputs, and
 * equality and hashing use only ChildNumber.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Obvetix.Native.Core.Utilities;

namespace Obvetix.Native.Data.Models.UI
{
    public class ParentChildItem : ChildItemBase, IEquatable<ParentChildItem>
    {
        #region - Private Properties and Fields -
        int? _birthYear;
        string _selectedGender;
        bool _hasGenderError;
        /// <summary>
        /// Stored for the form's use. OnPropertyChanged never sets IsBirthYearValid or
        /// WasBirthYearTouched.
        /// </summary>
        bool _isBirthYearValid;
        bool _WasBirthYearTouched;
        bool _hasBirthYearError;
        #endregion

        /// <summary>
        /// The sole identity key for Equals and GetHashCode. Changing it while the item is in a
        /// hash-based collection breaks lookups.
        /// </summary>
        public int ChildNumber { get; set; }
        public string TitleText { get; set; }
        public string GenderText { get; set; }
        public string BirthYearText { get; set; }
        public string BirthYearError { get; set; }
        public bool AllowDelete { get; set; }
        public bool CanDelete { get; set; }
        public List<string> GenderItemsSource { get; set; }

        public int? BirthYear
        {
            get => _birthYear;
            set => SetProperty(ref _birthYear, value);
        }

        public string SelectedGender
        {
            get => _selectedGender;
            set => SetProperty(ref _selectedGender, value);
        }

        public bool HasGenderError
        {
            get => _hasGenderError;
            set => SetProperty(ref _hasGenderError, value);
        }

        public bool IsBirthYearValid
        {
            get => _isBirthYearValid;
            set => SetProperty(ref _isBirthYearValid, value);
        }

        public bool WasBirthYearTouched
        {
            get => _WasBirthYearTouched;
            set => SetProperty(ref _WasBirthYearTouched, value);
        }

        public bool HasBirthYearError
        {
            get => _hasBirthYearError;
            set => SetProperty(ref _hasBirthYearError, value);
        }

        /// <summary>
        /// Passes the change on to the base class first, then updates the derived error flags.
        /// Listeners therefore see the input change before the flag that depends on it. A flag
        /// update that comes back here under its own name matches neither branch, so it does not
        /// loop.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] String propertyName = "")
        {
            Obvetix.Native.Core.Utilities.CoreUtility.ExecuteMethod(nameof (ParentChildItem) + "." + nameof (OnPropertyChanged), () =>
            {
                base.OnPropertyChanged(propertyName);
                if (propertyName == nameof (SelectedGender))
                {
                    // A non-blank gender clears the error. Clearing the gender does not set the
                    // error again; that is left to the validating caller.
                    if (!string.IsNullOrWhiteSpace (SelectedGender))
                    {
                        HasGenderError = false;
                    }
                }
                else if (propertyName == nameof (BirthYear))
                {
                    // Compares against the year of the local clock. A year after the current one
                    // sets the error, and the current year or any earlier one clears it. A null
                    // year leaves the flag as it was.
                    if (BirthYear != null)
                    {
                        if (BirthYear > DateTimeOffset.Now.Year)
                        {
                            HasBirthYearError = true;
                        }
                        else
                        {
                            HasBirthYearError = false;
                        }
                    }
                }
            });
        }
        public override int GetHashCode()
        {
            return CoreUtility.ExecuteFunction(nameof(ParentChildItem) + "." + nameof(GetHashCode), 
                () => ChildNumber.GetHashCode());
        }

        public override bool Equals(object obj)
        {
            return CoreUtility.ExecuteFunction(nameof(ParentChildItem) + "." + nameof(Equals), () => 
            {
                // Anything that is not a ParentChildItem, including null, is unequal. Otherwise
                // the typed Equals decides.
                return (obj as ParentChildItem) is ParentChildItem item ? Equals(item) : false;
            });
        }

        public bool Equals(ParentChildItem other)
        {
            // A null other gives a null int? on the left, which never equals ChildNumber, so the
            // result is false.
            return CoreUtility.ExecuteFunction(nameof(ParentChildItem) + "." + nameof(Equals), () =>
                        other?.ChildNumber == ChildNumber);
        }
    }
}
