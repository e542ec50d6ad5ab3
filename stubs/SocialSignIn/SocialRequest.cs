// Part of the social sign-in stand-in: an app request from one player to another, a gift of an
// amount of an item, until ExpiresAt (seconds since 1970).
namespace SocialSignIn
{
    public class SocialRequest
    {
        public SocialRequest(string id, SocialFriend sender, string recipientId, int itemId, int amount, long expiresAt)
        {
            Id = id;
            Sender = sender;
            RecipientId = recipientId;
            ItemId = itemId;
            Amount = amount;
            ExpiresAt = expiresAt;
        }

        public string Id { get; private set; }
        public SocialFriend Sender { get; private set; }
        public string RecipientId { get; private set; }
        public int ItemId { get; private set; }
        public int Amount { get; private set; }
        public long ExpiresAt { get; private set; }
    }
}
