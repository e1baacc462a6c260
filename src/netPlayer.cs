using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// LAN player object, one per connection. Commands go from the local player's object to its copy
/// on the host, which passes them on as client RPCs to that object on every client; each RPC hands
/// its values to netplateau or interfaceMulti. RPCs reach the sender too: netplateau filters its own
/// echoes by matchId, and its attacks are resolved only when they come back.
/// </summary>
public class netPlayer : NetworkBehaviour
{
    public override void OnStartClient()
    {
        MatchController.Instance.OnPlayerStarted(this);
    }

    public override void OnStartLocalPlayer()
    {
        // Set before MatchController is told, since that may draw the boards and who begins.
        netplateau.Instance.isHostLocalPlayer = isServer;
        MatchController.Instance.OnPlayerStartedLocal(this);
    }

    /// <summary>
    /// The network removed the other player's object (it left, or the connection dropped). If this
    /// side did not start the quit, the opponent has left.
    /// </summary>
    public override void OnNetworkDestroy()
    {
        if (!isLocalPlayer && netplateau.Instance != null && !netplateau.Instance.thisPLayerInitQuit)
        {
            netplateau.Instance.oppHasLeft();
        }
    }

    // ---- player info
    public void CallCmdSendPlayerInfo(string matchId, string nickname, int rank)
    {
        SendCommand("CmdSendPlayerInfo", matchId, nickname, rank);
    }

    [Command]
    void CmdSendPlayerInfo(string matchId, string nickname, int rank)
    {
        SendRPC("RpcSendPlayerInfo", matchId, nickname, rank);
    }

    [ClientRpc]
    void RpcSendPlayerInfo(string matchId, string nickname, int rank)
    {
        netplateau.Instance.SetOpponent(matchId, nickname, rank);
    }

    // ---- who begins
    public void CallCmdWhoBegins(string playTrn)
    {
        SendCommand("CmdWhoBegins", playTrn);
    }

    [Command]
    void CmdWhoBegins(string playTrn)
    {
        SendRPC("RpcWhoBegins", playTrn);
    }

    [ClientRpc]
    void RpcWhoBegins(string playTrn)
    {
        netplateau.Instance.WhoBeginsRec(playTrn);
    }

    // ---- units placement
    public void CallCmdSendUnitPlacement(string matchId, string units, string cells, string orient)
    {
        SendCommand("CmdSendUnitPlacement", matchId, units, cells, orient);
    }

    [Command]
    void CmdSendUnitPlacement(string matchId, string units, string cells, string orient)
    {
        SendRPC("RpcSendUnitPlacement", matchId, units, cells, orient);
    }

    [ClientRpc]
    void RpcSendUnitPlacement(string matchId, string units, string cells, string orient)
    {
        netplateau.Instance.OpponentPlacementUnits(matchId, units, cells, orient);
    }

    // ---- attack
    public void CallCmdSendAttackCell(string tileName, int playedCardId, int rndm1, int rndm2, int rndm3)
    {
        SendCommand("CmdSendAttackCell", tileName, playedCardId, rndm1, rndm2, rndm3);
    }

    [Command]
    void CmdSendAttackCell(string tileName, int playedCardId, int rndm1, int rndm2, int rndm3)
    {
        SendRPC("RpcSendAttackCell", tileName, playedCardId, rndm1, rndm2, rndm3);
    }

    [ClientRpc]
    void RpcSendAttackCell(string tileName, int playedCardId, int rndm1, int rndm2, int rndm3)
    {
        netplateau.Instance.netAttackCase(tileName, playedCardId, rndm1, rndm2, rndm3);
    }

    // ---- revenge
    public void CallCmdSendRevenge()
    {
        SendCommand("CmdSendRevenge");
    }

    [Command]
    void CmdSendRevenge()
    {
        SendRPC("RpcSendRevenge");
    }

    /// <summary>
    /// Runs on both sides: callForRevenge shows the asker the waiting answer and the other the
    /// revenge button.
    /// </summary>
    [ClientRpc]
    void RpcSendRevenge()
    {
        interfaceMulti.Instance.incomingRevengeReceived = true;
        interfaceMulti.Instance.callForRevenge();
    }

    public void CallCmdAccepRevenge()
    {
        SendCommand("CmdAccepRevenge");
    }

    [Command]
    void CmdAccepRevenge()
    {
        SendRPC("RpcAccepRevenge");
    }

    [ClientRpc]
    void RpcAccepRevenge()
    {
        interfaceMulti.Instance.loadRevenge();
    }
}
