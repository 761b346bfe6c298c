/*
 * Holds the program's fixed texts and its toolbar images; each image property returns a new blank
 * 16 by 16 bitmap on every read.
 */
using System.Drawing;

namespace DormeMex.Properties
{
    /// <summary>The program's texts, and its toolbar images as blank placeholders.</summary>
    public static class Resources
    {
        /// <summary>
        /// The spaces on both sides let it be joined between two other texts without adding
        /// separators.
        /// </summary>
        public const string MainFormPortfolio_Backtester = " Portfolio Back-tester - ";
        public const string activeDataSource = "Data feed: ";
        public const string saveRequest = "The portfolio has unsaved changes. Save them?";

        /// <summary>
        /// A new bitmap is created on each read, so every caller gets its own instance, which it
        /// may dispose without affecting others.
        /// </summary>
        static Bitmap Blank { get { return new Bitmap(16, 16); } }

        public static Bitmap New { get { return Blank; } }
        public static Bitmap Load { get { return Blank; } }
        public static Bitmap Save { get { return Blank; } }
        public static Bitmap BackTest { get { return Blank; } }
        public static Bitmap Optimize { get { return Blank; } }
        public static Bitmap BackTest_live { get { return Blank; } }
        public static Bitmap autotrade { get { return Blank; } }
        public static Bitmap autotradestop { get { return Blank; } }
        public static Bitmap BackTest_stop { get { return Blank; } }
        public static Bitmap ViewBackTest { get { return Blank; } }
        public static Bitmap ViewOptimize { get { return Blank; } }
    }
}
