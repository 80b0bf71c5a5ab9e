/*
 * Orders pairs of ListViewItem objects for a ListView sort by the text of one sub-item column.
 * Column 0 is parsed and compared as integers, every other column is compared as text ignoring
 * case, and Descending flips the sign of the result. SortColumn and Order are plain state read on
 * every Compare call, so they must be set before the sort runs.
 */
namespace Torrora.UI.MediaSync.Controls
{
    using System.Collections;
    using System.Windows.Forms;

    // This class is an implementation of the 'IComparer' interface.
    public class ListViewColumnSorter : IComparer
    {
        // Specifies the column to be sorted
        private int ColumnToSort;
        // Specifies the order in which to sort (i.e. 'Ascending').
        private SortOrder OrderOfSort;
        // Case insensitive comparer object 
        private CaseInsensitiveComparer ObjectCompare;

        // Class constructor.  Initializes various elements
        public ListViewColumnSorter()
        {
            // Initialize the column to '0'
            ColumnToSort = 0;

            // Initialize the sort order to 'none'
            OrderOfSort = SortOrder.None;

            // Initialize the CaseInsensitiveComparer object
            ObjectCompare = new CaseInsensitiveComparer();
        }

        // This method is inherited from the IComparer interface.  It compares the two objects passed using a case insensitive comparison.
        public int Compare(object x, object y)
        {
            // Starts at 0, which stays the answer for equal items; SortOrder.None
            // is treated like Ascending at the end.
            int compareResult = 0;
            ListViewItem listViewX = (ListViewItem)x;
            ListViewItem listViewY = (ListViewItem)y;

            // Compare the two items as string or as integer
            if (ColumnToSort != 0)
            {
                // Example: the texts 10 and 9 compare as strings here, so 10 sorts before 9
                // because 1 precedes 9.
                compareResult = ObjectCompare.Compare(listViewX.SubItems[ColumnToSort].Text, listViewY.SubItems[ColumnToSort].Text);
            }
            else // compare as integer
            {
                // Integer texts sort before non-integer texts, and two non-integer texts are
                // compared as strings ignoring case.
                try
                {
                    // Example: in column 0 the same texts parse to 10 and 9 and give 1, so 9 sorts
                    // first when ascending.
                    int intX;
                    int intY;
                    bool isIntX = int.TryParse(listViewX.SubItems[ColumnToSort].Text, out intX);
                    bool isIntY = int.TryParse(listViewY.SubItems[ColumnToSort].Text, out intY);
                    if (!isIntX && !isIntY)
                        compareResult = ObjectCompare.Compare(listViewX.SubItems[ColumnToSort].Text, listViewY.SubItems[ColumnToSort].Text);
                    else if (!isIntX)
                        compareResult = 1;
                    else if (!isIntY)
                        compareResult = -1;
                    else if (intX > intY)
                        compareResult = 1;
                    else if (intX < intY)
                        compareResult = -1;
                    else
                        compareResult = 0;
                }
                catch
                {
                }
            }

            // Calculate correct return value based on object comparison
            if (OrderOfSort == SortOrder.Descending)
            {
                // Descending sort is selected, return negative result of compare operation
                return (-compareResult);
            }
            else
            {
                // Otherwise return normal result of compare operation
                return compareResult;
            }
        }

        /* 
          // Gets or sets the number of the column to which to apply the sorting operation (Defaults to '0'). 
          */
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

        /* 
           // Gets or sets the order of sorting to apply (for example, 'Ascending' or 'Descending'). 
           */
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
}
