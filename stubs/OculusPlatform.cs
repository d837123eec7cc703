// Stand-in for the Oculus platform's licence service (Oculus.Platform). It stands for a licence
// server that can't be reached here, so it always refuses: every entitlement request completes with
// an error message. No setting, argument or test makes it say yes.
namespace Oculus.Platform
{
    public static class Core
    {
        public static void AsyncInitialize() { }
    }

    public static class Entitlements
    {
        public static Request IsUserEntitledToApplication() => new Request();
    }

    public sealed class Request
    {
        public Request OnComplete(Message.Callback callback)
        {
            callback(new Message());
            return this;
        }
    }

    public sealed class Message
    {
        public delegate void Callback(Message message);

        internal Message() { }

        public bool IsError => true;
    }
}
