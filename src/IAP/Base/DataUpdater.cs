using System.Collections.Generic;
using System.Linq;

namespace DRATEREX.IAP.Base
{
    /// <summary>
    /// Brings the saved item database up to the latest data version before it is loaded, by
    /// running each version's parser in order.
    /// </summary>
    public static class DataUpdater
    {
        /// <summary>
        /// One parser per data version, oldest first.
        /// </summary>
        private static IEnumerable<IParser> CreateParsers(IDataAccessor dataAccessor)
        {
            return new IParser[]
            {
                new IAPItemDatabaseParser(dataAccessor)
            };
        }

        /// <summary>
        /// The version new databases are stamped with.
        /// </summary>
        public static int GetLastVersion()
        {
            return CreateParsers(null).Max(parser => parser.GetVersion());
        }

        /// <summary>
        /// Does nothing when nothing is saved. Otherwise each parser that cannot read the saved
        /// data moves it forward from the version before its own.
        /// </summary>
        public static void UpdateData()
        {
            var dataAccessor = StorageIO.CreateDataAccessor();
            if (!dataAccessor.DataExists())
            {
                return;
            }

            foreach (var parser in CreateParsers(dataAccessor).OrderBy(parser => parser.GetVersion()))
            {
                if (!parser.CanParseCurrentFile())
                {
                    parser.UpdatePreviousVersion();
                }
            }
        }
    }
}
