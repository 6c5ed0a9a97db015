/*
 * Declares a single query that returns the Type of the next navigation step.
 */
using System;

namespace Taxi.Mobile.Abstractions
{
    public interface INavigationService
    {
        Type GetNextStep();
    }
}
