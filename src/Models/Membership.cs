/*
 * Immutable record of a token, a membership status and an expiration date. All three are fixed in
 * the constructor without checks.
 */
using System;

namespace TalvaZo.Plugin.Models
{
    internal class Membership
    {
        public Membership(string token, MembershipStatus membershipStatus, DateTime expirationDate)
        {
            this.ExpirationDate = expirationDate;
            this.MembershipStatus = membershipStatus;
            this.Token = token;
        }

        public DateTime ExpirationDate { get; }
        public MembershipStatus MembershipStatus { get; }
        public string Token { get; }
    }
}
