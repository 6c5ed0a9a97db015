/*
 * SQLite-backed store for users, orders, cookies, the provider and alarm agreements. Each call
 * opens a fresh DataContext and disposes it when the call ends. An instance's first connection
 * runs a one-time schema check: a missing file is created with every table, and a file with no
 * stored version, or one below DatabaseVersion, is deleted and rebuilt. A current file only gets
 * tables added. The initialization flag is static, so every instance shares it, though each
 * constructor clears it.
 */
using System;
using SQLite.Net;
using SQLite.Net.Attributes;
using System.Linq;
using Taxi.Mobile.Abstractions;
using Taxi.Mobile.Abstractions.Models;
using Privenex.Common.Entities;
using System.Linq.Expressions;
using Privenex.Common.Abstractions;
using SQLite.Net.Interop;
using Privenex.Common.Web;
using Privenex.DataRepository;

namespace Taxi.Mobile.Core.Repository
{
    public class Database: IRepository, ICookieStorage
    {
        /// <summary>
        /// Clearing the static flag means each new instance re-runs the schema check on its first
        /// connection, even if another instance already ran it.
        /// </summary>
        public Database(IEnvironmentProvider environmentProvider, ISQLitePlatform platform)
        {
            EnvironmentProvider = environmentProvider;
            SqLitePlatform = platform;
            IsInitialized = false;
        }

        #region Cookies

        public LocalCookie[] GetCookies()
        {
            using (var context = CreateConnection())
            {
                return context.LoadTable<LocalCookie>();
            }
        }

        public void InsertOrReplace(LocalCookie cookie)
        {
            using (var context = CreateConnection())
            {
                context.InsertOrReplace(cookie);
            }
        }

        #endregion

        #region Drivers

        public void Remove(Driver driver)
        {
            using (var context = CreateConnection())
            {
                context.Delete(driver);
            }
        }

        #endregion

        #region LocalCookie

        public void Remove(LocalCookie cookie)
        {
            using (var context = CreateConnection())
            {
                context.Delete(cookie);
            }
        }

        #endregion

        #region Order

        public Order[] GetOrders(Guid userId)
        {
            using (var context = CreateConnection())
            {
                // ToArray runs inside the using block so the query executes while the connection
                // is still open.
                return context.Table<Order>().Where(x => x.OwnerId == userId).ToArray();
            }
        }

        public void InsertOrReplace(Order order)
        {
            using (var context = CreateConnection())
            {
                context.InsertOrReplace(order);
            }
        }

		#endregion

		#region User

		public User GetActiveUserOrFirst()
		{
			using (var context = CreateConnection())
			{
			    // When no user has IsAuthenicated set, the lookup yields null and the first stored
			    // user is returned instead.
			    return context.Find<User> (x => x.IsAuthenicated) ?? context.FirstOrDefault<User> ();
			}
		}

		public void InsertOrReplace(User user)
		{
			using (var context = CreateConnection())
			{
				context.InsertOrReplace (user);
			}
		}

		public User GetUserByPhoneNumber(string phoneNumber)
		{
			using(var context = CreateConnection())
			{
				// Both sides are lower-cased, so the match ignores letter case but not formatting
				// such as spaces or dashes.
				return context.Find<User> (x => x.Phone.ToLower () == phoneNumber.ToLower ());
			}
		}
		#endregion

		public Provider GetProvider ()
		{
			using (var context = CreateConnection()) {
				return context.FirstOrDefault<Provider> ();
			}
		}

		public void InsertOrReplace (Provider provider)
		{
			using (var context = CreateConnection()) {
                // A provider without an id gets a new one before it is saved.
                if (provider.Id == Guid.Empty)
                {
                    provider.Id = Guid.NewGuid();
                }
				// Deleting every row first leaves only this provider stored, which is why
				// GetProvider can simply take the first row.
				context.DeleteAll<Provider>();
				context.InsertOrReplace(provider);
			}
		}

        public void Remove(Order order)
        {
            // A null order is ignored rather than passed to Delete.
            if (order == null) return;
            using (var context = CreateConnection())
            {
                context.Delete(order);
            }
        }

        #region Alarm

        public Alarm GetAlarmAgreement()
        {
            using (var context = CreateConnection())
            {
                // The newest agreement by Date wins. If none is stored, a new unsaved Alarm is
                // returned, so this method never returns null.
                return context.Table<Alarm>().OrderByDescending(x => x.Date).FirstOrDefault()??new Alarm();
            }
        }

        public void InsertOrReplace(Alarm agreement)
        {
            using (var context = CreateConnection())
            {
                // Only an alarm without an id is stamped with the current time and given a new id,
                // so re-saving an existing alarm keeps its original Date.
                if (agreement.Id == Guid.Empty)
                {
                    agreement.Date = DateTime.Now;
                    agreement.Id = Guid.NewGuid();
                }
                context.InsertOrReplace(agreement);
            }
        }

        #endregion

        

        #region DataBase

        /// <summary>
        /// Raising this constant makes the next check delete and rebuild every file with a lower
        /// stored version. For example, changing it to 2 wipes files stamped 1, along with their
        /// data.
        /// </summary>
        const int DatabaseVersion = 1;

		[Table ("tbl_DatabaseVersion")]
		internal class DbDatabaseVersion
        {
            public int Version { get; set; }
        }

        private static bool IsInitialized { get; set; }

        private IEnvironmentProvider EnvironmentProvider { get; set; }
        private ISQLitePlatform SqLitePlatform { get; set; }

        void CheckDatabase()
        {
            // create the tables on first run              
			if (!EnvironmentProvider.IsFileExists (DatabaseFileName))
            {
				CreateDatabase ();
                SetDatabaseCurrentVersion(DatabaseVersion);
            }
            else
            {
                var databaseValid = true;

                using (var context = CreateConnection())
                {
					// Ensuring the version table exists before reading means a file that lacks it
					// yields no version row and is therefore rebuilt.
					context.CreateTableIfNotExists<DbDatabaseVersion> ();

                    var version = context.Table<DbDatabaseVersion> ().FirstOrDefault();

                    if (version == null || version.Version < DatabaseVersion)
                    {
                        databaseValid = false;
                    }
                }

                if (!databaseValid)
                {
                    // Deleting the file discards all stored data before the schema is created
                    // fresh.
                    EnvironmentProvider.DeleteFile(DatabaseFileName);
                    CreateDatabase();
                    SetDatabaseCurrentVersion(DatabaseVersion);
                }
                else
                {
                    // A current file only gets tables that may be absent from it, which is what
                    // UpdateDatabase adds.
                    UpdateDatabase();
                }
            }
        }

        private void SetDatabaseCurrentVersion(int currentVersion)
        {
            using (var context = CreateConnection())
            {
				context.InsertOrReplace (new DbDatabaseVersion() {Version = currentVersion});
			}
		}

        private void CreateDatabase()
        {
            // Exceptions from table creation are caught and not rethrown, so CheckDatabase goes on
            // to stamp the version either way.
            try
            {
                using (var context = CreateConnection())
                {
                    context.CreateTable<LocalCookie>();
                    context.CreateTable<User>();
                    context.CreateTable<Order>();
                    context.CreateTable<Option>();
                    context.CreateTable<Fare>();
                    context.CreateTable<Driver>();
                    // Orders hold TaxiAddress items, stored in Address's table with ServiceId too.
                    context.CreateTable<TaxiAddress>();
                    context.CreateTable<Address>();
                    context.CreateTable<EventLog>();
					context.CreateTable<Provider> ();
                    context.CreateTable<ServiceOption> ();
                    context.CreateTable<Alarm>();
                    context.CreateTable<DbDatabaseVersion>();
                }
            }
            catch
            {}
            
        }

        private void UpdateDatabase()
        {
            using (var context = CreateConnection())
            {
                // CreateDatabase runs only for new or outdated files, so a table added to the
                // schema reaches existing files only through a call like this one.
                context.CreateTableIfNotExists<Alarm>();
			}
        }

        private DataContext CreateConnection()
        {
            if (!IsInitialized)
            {
                Initialize();
            }
            
            return new DataContext(SqLitePlatform, DatabaseFileName);
        }

        private string DatabaseFileName
        {
            // The file lives in the platform's database folder, under the name held by DbFileName.
            get { return EnvironmentProvider.CombinePath (EnvironmentProvider.GetDatabaseFolder (), DbFileName); }
        }

        private void Initialize()
        {
            if (IsInitialized) return;

            // The flag is set before CheckDatabase because the check opens connections through
            // CreateConnection; setting it afterwards would recurse back into Initialize.
            IsInitialized = true;

            CheckDatabase();
        }

        const string DbFileName = "appdata.mdb";

        #endregion
    }

   
}
