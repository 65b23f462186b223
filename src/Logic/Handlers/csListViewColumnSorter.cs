using System.Windows.Forms;
using System.Collections;
using System.Globalization;
using System;

namespace GarvaVan.Logic.Handlers
{
    /// <summary>
    /// This class is an implementation of the 'IComparer' interface.
    /// </summary>
    public class ListViewColumnSorter : IComparer
    {
        /// <summary>
        /// Specifies the column to be sorted
        /// </summary>
        public int ColumnToSort;
        /// <summary>
        /// Specifies the order in which to sort (i.e. 'Ascending').
        /// </summary>
        public SortOrder OrderOfSort;
        /// <summary>
        /// Case-insensitive comparer object
        /// </summary>
        private NumberCaseInsensitiveComparer ObjectCompare;
        /// <summary>
        /// Used when sorting the first column by image, and also as the fallback for any modifier
        /// not matched.
        /// </summary>
        private ImageTextComparer FirstObjectCompare;
        /// <summary>
        /// Used when sorting the first column by checkbox state.
        /// </summary>
        private CheckboxTextComparer FirstObjectCompare2;

        public enum SortModifiers
        {
            /// <summary>
            /// Sort by image comparer
            /// </summary>
            SortByImage = 0,
            /// <summary>
            /// Sort by checkbox comparer
            /// </summary>
            SortByCheckbox = 1,
            /// <summary>
            /// Sort by text comparer
            /// </summary>
            SortByText = 2,
        }

        private SortModifiers mySortModifier = SortModifiers.SortByText;

        /// <summary>
        /// Sort order modifier
        /// </summary>
        public SortModifiers _SortModifier
        {
            get
            {
                return mySortModifier;
            }
            set
            {
                mySortModifier = value;
            }
        }

        /// <summary>
        /// Class constructor.  Initializes various elements
        /// </summary>
        public ListViewColumnSorter()
        {
            // Initialize the column to '0'
            ColumnToSort = 0;

            // Initialize the CaseInsensitiveComparer object
            ObjectCompare = new NumberCaseInsensitiveComparer();

            // Initialize the CaseInsensitiveFirstComparer object
            FirstObjectCompare = new ImageTextComparer();
            FirstObjectCompare2 = new CheckboxTextComparer();
        }
        /// <summary>
        /// This method is inherited from the IComparer interface.  It compares the two objects passed using a case insensitive comparison.
        /// </summary>
        /// <param name="x">First object to be compared</param>
        /// <param name="y">Second object to be compared</param>
        /// <returns>The result of the comparison. "0" if equal,
        /// negative if 'x' is less than 'y'
        /// and positive if 'x' is greater than 'y'</returns>
        public int Compare(object x, object y)
        {
            int compareResult = 0;
            ListViewItem listviewX = (ListViewItem)x;
            ListViewItem listviewY = (ListViewItem)y;

            ListView lv1 = listviewX.ListView;
            // Returns 0 for every pair while the ListView itself has no ascending or descending
            // sorting, whatever OrderOfSort says.
            if (lv1.Sorting != SortOrder.Ascending && lv1.Sorting != SortOrder.Descending)
            {
                return compareResult;
            }

            //Compare the two items
            if (mySortModifier.Equals(SortModifiers.SortByText) || (ColumnToSort > 0))
            {
                // An item without the sorted column compares as null, which ranks below any text;
                // two such items are equal.
                if ((listviewX.SubItems.Count <= ColumnToSort) && !(listviewY.SubItems.Count > ColumnToSort))
                {
                    compareResult = ObjectCompare.Compare(null, null);
                }
                else if (listviewX.SubItems.Count <= ColumnToSort && listviewY.SubItems.Count > ColumnToSort)
                {
                    compareResult = ObjectCompare.Compare(null, listviewY.SubItems[ColumnToSort].Text.Trim());
                }
                else if (listviewX.SubItems.Count > ColumnToSort && !(listviewY.SubItems.Count > ColumnToSort))
                {
                    compareResult = ObjectCompare.Compare(listviewX.SubItems[ColumnToSort].Text.Trim(), null);
                }
                else
                {
                    compareResult = ObjectCompare.Compare(listviewX.SubItems[ColumnToSort].Text.Trim(), listviewY.SubItems[ColumnToSort].Text.Trim());
                }
            }
            else
            {
                // Do a case insensitive comparison of ImageIndex first, Text Second
                switch (mySortModifier)
                {
                    //sort by checkbox
                    case SortModifiers.SortByCheckbox:
                        compareResult = FirstObjectCompare2.Compare(x, y);
                        break;
                    //sort by image first, text last
                    case SortModifiers.SortByImage:
                        compareResult = FirstObjectCompare.Compare(x, y);
                        break;
                    default:
                        compareResult = FirstObjectCompare.Compare(x, y);
                        break;
                }
            }
            // Calculate correct return value based on object comparison
            if (OrderOfSort == SortOrder.Ascending)
            {
                // Ascending sort is selected, return normal result of compare operation
                return compareResult;

            }
            else if (OrderOfSort == SortOrder.Descending)
            {
                // Descending sort is selected, return negative result of compare operation
                return (-compareResult);
            }
            else
            {
                // Return '0' to indicate they are equal
                return 0;
            }
        }
        /// <summary>
        /// Gets or sets the number of the column to which to apply the sorting operation (Defaults to '0').
        /// </summary>
        public int SortColumn
        {
            set
            {
                ColumnToSort = value;
            }
            get
            {
                return ColumnToSort;
            }
        }
        /// <summary>
        /// Gets or sets the order of sorting to apply (for example, 'Ascending' or 'Descending').
        /// </summary>
        public SortOrder Order
        {
            set
            {
                OrderOfSort = value;
            }
            get
            {
                return OrderOfSort;
            }
        }
    }
    /// <summary>
    /// Class used to sort by image first, then text
    /// </summary>
    public class ImageTextComparer : IComparer
    {
        private NumberCaseInsensitiveComparer ObjectCompare;

        public ImageTextComparer()
        {
            // Initialize the CaseInsensitiveComparer object
            ObjectCompare = new NumberCaseInsensitiveComparer();
        }
        /// <summary>
        /// Compares two objects and returns a value indicating whether one is less than, equal to, or greater than the other.
        /// </summary>
        /// <param name="x">First object to be compared</param>
        /// <param name="y">Second object to be compared</param>
        /// <returns>If 'x' is less than 'y', a negative value is returned. If 'x' is equal to 'y' a value of zeor is returned.
        /// if 'x' is greater than 'y', a positive value is returned.</returns>
        public int Compare(object x, object y)
        {
            // A lower ImageIndex sorts first; text breaks ties only between equal indexes.
            int imageX, imageY;
            ListViewItem itemx = (ListViewItem)x;
            imageX = itemx.ImageIndex;
            ListViewItem itemy = (ListViewItem)y;
            imageY = itemy.ImageIndex;
            // Check ImageIndex first
            if (imageX < imageY)
            {
                return -1;
            }
            else if (imageX == imageY)
            {
                // perform a case insensitive comparison of the Text
                return ObjectCompare.Compare(itemx.Text.Trim(), itemy.Text.Trim());
            }
            else
            {
                return 1;
            }
        }
    }
    /// <summary>
    /// Class used to sort by checkbox first, then image, then text
    /// </summary>
    public class CheckboxTextComparer : IComparer
    {
        private NumberCaseInsensitiveComparer ObjectCompare;

        public CheckboxTextComparer()
        {
            // Initialize the CaseInsensitiveComparer object
            ObjectCompare = new NumberCaseInsensitiveComparer();
        }
        /// <summary>
        /// Compares two objects and returns a value indicating whether one is less than, equal to, or greater than the other.
        /// </summary>
        /// <param name="x">First object to be compared</param>
        /// <param name="y">Second object to be compared</param>
        /// <returns>If 'x' is less than 'y', a negative value is returned. If 'x' is equal to 'y' a value of zeor is returned.
        /// if 'x' is greater than 'y', a positive value is returned.</returns>
        public int Compare(object x, object y)
        {
            ListViewItem itemx = (ListViewItem)x;
            ListViewItem itemy = (ListViewItem)y;
            // Check Checkbox
            if (itemx.Checked && !itemy.Checked)
            {
                return -1;
            }
            else if (itemx.Checked.Equals(itemy.Checked))
            {
                // sort by Image if Checked the same
                if (itemx.ImageIndex < itemy.ImageIndex)
                {
                    return -1;
                }
                else if (itemx.ImageIndex == itemy.ImageIndex)
                {
                    // perform a case insensitive comparison of the Text
                    return ObjectCompare.Compare(itemx.Text.Trim(), itemy.Text.Trim());
                }
                else
                {
                    return 1;
                }
            }
            else
            {
                return 1;
            }
        }
    }

    /// <summary>
    /// Class used so if the text is a number will convert do decimal so decimal numbers will be sorted correctly
    /// </summary>
    public class NumberCaseInsensitiveComparer : CaseInsensitiveComparer
    {
        public NumberCaseInsensitiveComparer()
        {

        }

        /// <summary>
        /// Hides the base Compare with new, so this version runs only when called through this
        /// type, as the sorters here do; a call through the base type or IComparer goes to the
        /// plain case-insensitive compare.
        /// </summary>
        public new int Compare(Object x, Object y)
        {
            // Null always ranks lowest, and two nulls are equal.
            if (x == null && y == null)
            {
                return 0;
            }
            else if (x == null && y != null)
            {
                // x is less
                return -1;
            }
            else if (x != null && y == null)
            {
                // x is greater
                return 1;
            }
            else if (x is string && IsDecimalNumber((string)x) && y is string && IsDecimalNumber((string)y))
            {
                try
                {
                    // The regex accepts both comma and dot, but decimal.Parse uses the current
                    // culture, so "1.000,2" can parse differently from "1,000.2" or throw.
                    decimal a = decimal.Parse(((string)x).Trim());
                    decimal b = decimal.Parse(((string)y).Trim());
                    return base.Compare(a, b);
                }
                catch
                {
                    // A failed parse makes x smaller regardless of the values, so the result may
                    // not be symmetric.
                    return -1;
                }
            }
            else
            {
                // perform a case insensitive comparison of the Text
                return base.Compare(x, y);
            }
        }

        // to work with all cultures, since it is formatted text
        private string GetNumberDecimalSeparator()
        {
            return CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
        }

        // sometimes is 3 decimals divided and sometimes not,sometimes is a sortitem in column and sometimes not, sometimes uses , sometimes uses .
        // - 1000,2 - -1 000 000,25 - 1.000,2
        private bool IsDecimalNumber(string strNumber)
        {

            // Accepts an optional minus, plain digits or groups of three split by comma or dot,
            // and an optional fraction after comma or dot; spaces are not allowed, so "1 000" is
            // treated as text.
            string PATTERN_DECIMAL = @"^-?(\d+|(\d{1,3}((,|\.)\d{3})*))((,|\.)\d+)?$";

            System.Text.RegularExpressions.Regex Regex = new System.Text.RegularExpressions.Regex(PATTERN_DECIMAL);

            return Regex.IsMatch(strNumber);
        }
    }
}
