/*
 * Exposes the current membership level, token and rank checks, along with calls that refresh or
 * clear them and an event raised on change.
 */
using System;
using System.Threading.Tasks;

using TalvaZo.Plugin.Models;

namespace TalvaZo.Plugin.Interfaces
{
    internal interface IProvideMembershipStatus
    {
        event EventHandler MembershipStatusChanged;
        bool IsGold { get; }
        bool IsMember { get; }
        bool IsPartner { get; }
        bool IsPro { get; }
        bool IsStarter { get; }
        MembershipStatus MembershipStatus { get; }
        string ApiToken { get; }

        Task GetMembershipStatusAsync();
        void ResetMembershipStatus();
    }
}
