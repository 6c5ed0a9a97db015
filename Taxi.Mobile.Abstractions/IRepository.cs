/*
 * Declares local persistence for cookies, drivers, orders, users, the provider and the alarm
 * agreement. Writes go through InsertOrReplace overloads, removals through Remove overloads, and
 * orders are read back per user id.
 */
using System;
using Privenex.Common.Web;
using Taxi.Mobile.Abstractions.Models;

namespace Taxi.Mobile.Abstractions
{
    public interface IRepository
    {
        LocalCookie[] GetCookies();
        void InsertOrReplace(LocalCookie cookie);
        void Remove(LocalCookie cookie);

        void Remove(Driver driver);
        void Remove(Order order);
        Order[] GetOrders(Guid userId);
        void InsertOrReplace(Order order);
        User GetActiveUserOrFirst();
        void InsertOrReplace(User user);
        User GetUserByPhoneNumber(string phoneNumber);
        Provider GetProvider();
        void InsertOrReplace(Provider provider);
        Alarm GetAlarmAgreement();
        void InsertOrReplace(Alarm alarm);
    }
}
