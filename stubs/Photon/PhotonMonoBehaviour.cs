// Stand-in for PUN's Photon.MonoBehaviour: a UnityEngine.MonoBehaviour that finds the PhotonView on its GameObject.
namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		PhotonView cachedView;

		public PhotonView photonView
		{
			get
			{
				if (cachedView == null) cachedView = GetComponent<PhotonView>();
				return cachedView;
			}
		}
	}
}
