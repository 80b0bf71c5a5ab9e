/*
 * Groups pictures into named thumbnail groups, either by parent folder or by creation day with the
 * newest day first. Each public method passes GroupBy a key picker, a name formatter and an
 * optional key order. GroupBy puts the pictures into sorted buckets, then joins the buckets in key
 * order into one list behind a single shared ThumbnailProvider. It yields one ThumbnailGroup per
 * key, each of which sees only its own index range of that list. The results are produced lazily,
 * so nothing is grouped until the caller enumerates them, and each new enumeration builds the
 * groups again.
 */
using System;
using System.Collections.Generic;
using Torrora.Application.Utilities.FileSystem;
using Torrora.Media.Pictures;
using Torrora.UI.Components;
using Torrora.UI.Components.ImageDecoration;

namespace Torrora.UI.MediaSync.Models
{
    internal static class ThumbnailSorter
    {
        private delegate TGroup GroupAssignerMethod<TGroup>(IPicture picture);
        private delegate string GroupNameAssignerMethod<TGroup>(TGroup group);

        /// <summary>
        /// Folder names are shown relative to the first list root whose path they start with, and
        /// the roots are tried in the order given.
        /// </summary>
        public static IEnumerable<ThumbnailGroup> GroupByFolders(ImageDecorator decorator, IEnumerable<IPicture> pictures, params IFolderPath[] pictureListPaths)
        {
            //Drop the last slash character so that pictures inside list root folder
            //are not shown with list root folder name
            List<string> pictureListBasePaths = new List<string>();
            foreach (IFolderPath ifp in pictureListPaths)
            {
                // For example, a root of "C:\Pics\" becomes "C:\Pics". A picture directly in the
                // root then matches exactly, and its subfolder "C:\Pics\Trip" is named "Trip".
                pictureListBasePaths.Add(ifp.ShellPath.TrimEnd('\\'));
            }

            return GroupBy(decorator, pictures, delegate(IPicture picture)
                    {
                        // The key is the full shell path of the picture's folder, so groups are
                        // ordered by the dictionary's default string comparer.
                        return picture.Location.Parent.ShellPath;
                    },
                    delegate(string path)
                    {
                        foreach (string basePath in pictureListBasePaths)
                        {
                            // The exact match ignores case and returns the whole root path as the
                            // group name.
                            if(0 == String.Compare(basePath, path, StringComparison.OrdinalIgnoreCase))
                            {
                                return basePath;
                            }
                            else if (path.Length > basePath.Length && (path[basePath.Length] == '\\' || path[basePath.Length] == '/') && path.StartsWith(basePath, StringComparison.InvariantCultureIgnoreCase))
                            {
                                // The prefix test ignores case, and the extra 1 skips the
                                // separator that follows the root.
                                return path.Substring(basePath.Length + 1);
                            }
                        }
                        // Folders under none of the roots keep their full path as their name.
                        return path;
                    },
                    null);

        }


        public static IEnumerable<ThumbnailGroup> GroupByCreationDate(ImageDecorator decorator, IList<IPicture> pictures)
        {
            return GroupBy(decorator, pictures, delegate(IPicture picture)
                    {
                        // Taking only the Date part drops the time of day, so all pictures created
                        // on the same day share one key.
                        return picture.Location.CreationTime.Date;
                    },
                    delegate(DateTime date)
                    {
                        // The long date format follows the current culture.
                        return date.ToLongDateString();
                    },
                    new DescendingDateComparer());
        }

        private static IEnumerable<ThumbnailGroup> GroupBy<TGroup>(ImageDecorator decorator, IEnumerable<IPicture> pictures, GroupAssignerMethod<TGroup> groupAssignerMethod, GroupNameAssignerMethod<TGroup> groupNameMethod, IComparer<TGroup> comparer)
        {
            // A null comparer falls back to the key type's default ordering.
            SortedDictionary<TGroup, List<IPicture>> groups = comparer != null ? new SortedDictionary<TGroup, List<IPicture>>(comparer) : new SortedDictionary<TGroup, List<IPicture>>();

            foreach(IPicture picture in pictures)
            {
                // Null entries are skipped, so they take no index in the shared list.
                if(null == picture)
                {
                    continue;
                }

                TGroup currGroup = groupAssignerMethod(picture);
                
                List<IPicture> pictureList;
                // A bucket is created the first time its key is seen, which keeps pictures within
                // a group in input order.
                if(!groups.TryGetValue(currGroup, out pictureList))
                {
                    pictureList = new List<IPicture>();
                    groups[currGroup] = pictureList;
                }

                pictureList.Add(picture);
            }

            // The buckets are joined in sorted key order. The loop below walks the keys in the
            // same order, so the running offsets line up with this list.
            List<IPicture> parentList = new List<IPicture>();

            foreach(TGroup groupKey in groups.Keys)
            {
                parentList.AddRange(groups[groupKey]);    
            }

            ThumbnailProvider parentProvider = new ThumbnailProvider(decorator, parentList);

            int groupIndex = 0;
            foreach (TGroup group in groups.Keys)
            {
                List<IPicture> pictureList = groups[group];
                // For example, buckets of 3 and 2 pictures give windows (0, 3) and (3, 2) over the
                // shared provider.
                ThumbnailGroupProvider thumbProvider = new ThumbnailGroupProvider(parentProvider, groupIndex, pictureList.Count);

                yield return new ThumbnailGroup(thumbProvider, groupNameMethod(group));

                // The offset advances only after the yield, so the next group starts right after
                // this one.
                groupIndex += pictureList.Count;
            }
        }

        class DescendingDateComparer : IComparer<DateTime>
        {
            #region IComparer<DateTime> Members

            public int Compare(DateTime firstDate, DateTime secondDate)
            {
                // The usual sign is reversed, so later dates sort before earlier ones.
                return firstDate == secondDate ? 0: firstDate > secondDate ? -1 : 1;
            }
            #endregion
        }
    }
}
