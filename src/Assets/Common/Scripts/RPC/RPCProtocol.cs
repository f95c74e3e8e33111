/*
 * Names the RPC message kinds the client receives and sends.
 */
namespace Assets.Common.Scripts.RPC
{
    public enum RPCReceiveProtocol
    {
        login,
        rid
    }

    public enum RPCSendProtocol
    {
        login,
        alliance
    }
}
