/*
 * Holds one lazily created settings object whose only value is a fight speed, defaulting to 1, and
 * fills it from the first line of the tab-separated text given to loadTable.
 */
using System;

namespace ObneTra
{
    public class ConfigTable
    {
        public ConfigTable()
        {
        }

        // singleton

        private static ConfigTable mInstance = null;

        public static ConfigTable Instance
        {
            get
            {
                // Created on first access; every later read returns the same object.
                if (mInstance == null)
                {
                    mInstance = new ConfigTable();
                }
                return mInstance;
            }
        }

        // members

		private float mFightSpeed = 1f;
		public float FightSpeed
		{
			get { return mFightSpeed; }
			set { mFightSpeed = value; }
		}

        // methods

        public void loadTable(string szText)
        {
            int index = 0;

            // Carriage returns and double quotes are removed before splitting, so quoted fields
            // and Windows line endings parse the same as plain text.
            string[] items = szText.Replace("\r", string.Empty).Replace("\"", string.Empty).Split(new char[] { '\n' });
            if (items.Length > 0)
            {
                string lvl = items[index];
                string[] attrs = lvl.Split(new char[] { '\t' });
                // Only a first line with exactly two fields changes the speed, e.g.
                // "FightSpeed\t1.5" gives 1.5; any other shape leaves the previous value in place.
                if (attrs.Length == 2)
                {
					// Invariant culture keeps the dot as the decimal separator whatever the device
					// locale is.
					mFightSpeed = float.Parse(attrs[1], System.Globalization.CultureInfo.InvariantCulture);
                }

                index++;
            }
        }
    }
}
