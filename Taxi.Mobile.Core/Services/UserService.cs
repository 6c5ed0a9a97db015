/*
 * Reports the current user as the repository's active user, or its first stored user if none is
 * active.
 */
using Taxi.Mobile.Abstractions;
using Taxi.Mobile.Abstractions.Models;

namespace Taxi.Mobile.Core.Services
{
	internal class UserService : IUserService
	{
		private IRepository Repository { get; set; }

		public UserService(IRepository repository)
		{
			this.Repository = repository;
		}

		public User GetCurrentUser()
		{
			return this.Repository.GetActiveUserOrFirst();
		}


	}
}
