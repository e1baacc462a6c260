using UnityEngine;

/// <summary>
/// Online player link, a scene object with a PhotonView in each copy of the game. Its Cmd methods
/// are RPCs to the other copy only (oNetplateau already resolves its own moves), which hands the
/// values to its oNetplateau.
/// </summary>
public class oNetPlayer : Photon.MonoBehaviour
{
    bool oppInScene;
    bool boardsDrawn;

    void Start()
    {
        // Tells a copy already in the scene that this one has arrived; a copy that arrives later
        // says so itself.
        photonView.RPC("OppInScene", PhotonTargets.Others);
    }

    /// <summary>
    /// Both copies are in the scene: the boards are drawn once, after every Start of this scene.
    /// </summary>
    void Update()
    {
        if (oppInScene && !boardsDrawn)
        {
            boardsDrawn = true;
            oNetplateau.Instance.drawPlateauWhenReady();
            DialogWaitingForOpp.Instance.Close();
        }
    }

    [PunRPC]
    public void OppInScene()
    {
        if (oppInScene)
        {
            return;
        }
        oppInScene = true;
        // Answers once, so the other copy knows this one is here too.
        photonView.RPC("OppInScene", PhotonTargets.Others);
    }

    // ---- player info
    public void CmdSendPlayerInfo(string matchId, string nickname, int rank)
    {
        photonView.RPC("RpcSendPlayerInfo", PhotonTargets.Others, matchId, nickname, rank);
    }

    [PunRPC]
    public void RpcSendPlayerInfo(string matchId, string nickname, int rank)
    {
        oNetplateau.Instance.SetOpponent(matchId, nickname, rank);
    }

    // ---- who begins
    public void CmdWhoBegins(string playTrn)
    {
        photonView.RPC("RpcWhoBegins", PhotonTargets.Others, playTrn);
    }

    [PunRPC]
    public void RpcWhoBegins(string playTrn)
    {
        oNetplateau.Instance.WhoBeginsRec(playTrn);
    }

    // ---- units placement
    public void CmdSendUnitPlacement(string matchId, string units, string cells, string orient)
    {
        photonView.RPC("RpcSendUnitPlacement", PhotonTargets.Others, matchId, units, cells, orient);
    }

    [PunRPC]
    public void RpcSendUnitPlacement(string matchId, string units, string cells, string orient)
    {
        oNetplateau.Instance.OpponentPlacementUnits(matchId, units, cells, orient);
    }

    // ---- attack
    public void CmdSendAttackCell(string tileName, int playedCardId, int rndm1, int rndm2, int rndm3)
    {
        photonView.RPC("RpcSendAttackCell", PhotonTargets.Others, tileName, playedCardId, rndm1, rndm2, rndm3);
    }

    [PunRPC]
    public void RpcSendAttackCell(string tileName, int playedCardId, int rndm1, int rndm2, int rndm3)
    {
        oNetplateau.Instance.netAttackCase(tileName, playedCardId, rndm1, rndm2, rndm3);
    }

    // ---- heartbeat: the other copy answers, and its answer arrives here
    public void CmdChkPlayerStatus()
    {
        photonView.RPC("RpcChkPlayerStatus", PhotonTargets.Others);
    }

    [PunRPC]
    public void RpcChkPlayerStatus()
    {
        photonView.RPC("RpcPlayerIsAlive", PhotonTargets.Others);
    }

    [PunRPC]
    public void RpcPlayerIsAlive()
    {
        oNetplateau.Instance.P2SayHeIsAlive();
    }

    // ---- leaving
    public void CmdHasLeftRoom()
    {
        photonView.RPC("RpcHasLeftRoom", PhotonTargets.Others);
    }

    [PunRPC]
    public void RpcHasLeftRoom()
    {
        oNetplateau.Instance.oppHasLeft();
    }
}
