// Stand-in for the Infinario SDK's Constants: the command names src's commands send.
namespace Infinario {
    public static class Constants {
        public const string ENDPOINT_TRACK = "crm/events";
        public const string ENDPOINT_UPDATE = "crm/customers";
    }
}
