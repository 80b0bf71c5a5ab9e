/*
 * Holds two static helpers used by the wizard UI: a fixed palette of fully opaque colors, and a
 * parser. The parser converts bytes and turns a device capacity in bytes into the size label
 * printed for retail. That lookup compares the capacity against a table of upper bounds, each a
 * nominal size plus a multiple of a margin, and returns the label of the first bound the capacity
 * falls below.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using Torrora.UI.MediaSync.Resources;
using Torrora.Application.Utilities;
using Torrora.Media.Audio;
using Torrora.Media.Device;
using Torrora.Media.Images;
using Torrora.Media.Pictures;
using Torrora.Media.Sync;
using Torrora.Media.Transport;
using Torrora.Media.Video;

namespace Torrora.UI.MediaSync.Utilities
{
    /// <summary>
    /// A static class with various utilities used by wizard classes
    /// </summary>
    public static class UniteColors
    {
        /// <summary>
        /// Blue
        /// </summary>
        public static Color Blue { get { return Color.FromArgb(255, 0, 83, 135); } }

        /// <summary>
        /// UNITE Lightblue
        /// </summary>
        public static Color LightBlue { get { return Color.FromArgb(255, 82, 134, 189); } }

        /// <summary>
        /// Neutral UNITE gray
        /// </summary>
        public static Color Gray { get { return Color.FromArgb(255, 161, 161, 164); } }

        /// <summary>
        /// Lighter UNITE gray
        /// </summary>
        public static Color Silver { get { return Color.FromArgb(255, 143, 143, 140); } }

        /// <summary>
        /// UNITE green
        /// </summary>
        public static Color Lime { get { return Color.FromArgb(255, 140, 184, 17); } }

        /// <summary>
        /// UNITE yellow
        /// </summary>
        public static Color Yellow { get { return Color.FromArgb(255, 253, 184, 19); } }

        /// <summary>
        /// UNITE gray-green
        /// </summary>
        public static Color Green { get { return Color.FromArgb(255, 136, 172, 161); } }
    }

    /// <summary>
    /// Helper class to parse various formats
    /// </summary>
    public static class Parser
    {
        #region Private constants

        /// <summary>
        /// Margin added to the nominal partition sizes when classifying a device's retail size.
        /// </summary>
        public static long Margin = 67108864;

        public static long MegaByteDriveMax = 805306368;

        /// <summary>
        /// Keys are computed once, when the type is initialized. Margin is declared above this
        /// field, so its initializer has already run, and assigning Margin later does not change
        /// the table. Larger sizes add two or four times the margin.
        /// </summary>
        private static readonly IDictionary<long, string> __retailSizes = new Dictionary<long, string>
        {
        //                           134217728 = 128MB 
                                    { 134217728 + Margin, "128" }, 
                                    { 268435456 + Margin, "256" }, 
                                    { 536870912 + Margin, "512" }, 
                                    { 805306368 + Margin, "768" },   // 512 + 256 (ULA value) 805306368 = 0.75 GB.
                                    { 1073741824 + 2 * Margin, "1" }, 
                                    { 2147483648 + 2 * Margin, "2" }, 
                                    { 4294967296 + 2 * Margin, "4" }, 
                                    { 6442450944 + 2 * Margin, "6" },   // 4 + 2 (ULA value) 6442450944 = 6 GB.     
                                    { 8589934592 + 2 * Margin, "8" }, 
                                    { 17179869184 + 4 * Margin, "16" }, 
                                    { 34359738368 + 4 * Margin, "32" }
        };

        #endregion

        #region Public Static Methods

        /// <summary>
        /// Converts bytes to gigabytes
        /// </summary>
        /// <param name="bytes">the number of bytes to convert</param>
        /// <returns>the number of gigabytes</returns>
        public static double ToGigaBytes(long bytes)
        {
            // Divides by a double so the result keeps its fraction: 2147483648 bytes give 2.0 and
            // 1610612736 give 1.5.
            return bytes / (double)Sizes.BytesInGigabyte;
        }

        /// <summary>
        /// Converts bytes to megabytes
        /// </summary>
        /// <param name="bytes">the number of bytes to convert</param>
        /// <returns>the number of megabytes</returns>
        public static double ToMegaBytes(long bytes)
        {
            // 1048576 bytes give 1.0 and 5242880 give 5.0.
            return bytes / (double)Sizes.BytesInMegabyte;
        }

        /// <summary>
        /// Converts bytes to kilobytes
        /// </summary>
        /// <param name="bytes">the number of bytes to convert</param>
        /// <returns>the number of kilobytes</returns>
        public static double ToKiloBytes(long bytes)
        {
            // Floating division, so 1536 bytes give 1.5 rather than 1.
            return bytes / (double)Sizes.BytesInKilobyte;
        }

        /// <summary>
        /// Convert the BTB device capacity to the RetailSize as it is print on the Carton
        /// </summary>
        /// <param name="capacity">The device capacity in bytes.</param>
        /// <returns>The retail size, or "error" if the capacity is out of range.</returns>
        public static string RetailSize(long capacity)
        {
            // Visits the keys in the dictionary's enumeration order and returns at the first bound
            // above the capacity. This gives the smallest matching label when keys are enumerated
            // in the ascending order they are listed.
            foreach (long size in __retailSizes.Keys)
            {
                // The bound is exclusive. For 300000000 bytes, the first bound, 134217728 plus
                // Margin, is 201326592, which is not greater. The second, 268435456 plus Margin,
                // is 335544320, which is greater, so the result is "256".
                if (capacity < size)
                {
                    return __retailSizes[size];
                }
            }
            // Capacities at or above the last bound, 34359738368 plus four times Margin
            // (34628173824), return this text.
            return "error";
        }
        #endregion
    }
}
