/// <summary>
/// Fetches a placement's network list from the RTB server and hands the answer to the
/// mediation manager.
/// </summary>
public class RTBManager {

	public static readonly RTBManager Instance = new RTBManager();

	CAScene[] scenes;

	public void initialize(CAScene[] scenes) {
		this.scenes = scenes;
	}

	public void fetchAdNetworkFromAPI(int sceneIndex, AdFormat format) {
		RTBNetworkManager.Instance.SendPostRequest(format, sceneIndex, scenes[sceneIndex].placeholderName);
	}

	public void onRequestSucceedWithScene(AdFormat format, int sceneIndex, CAScene scene) {
		ObveRia.Instance.getMediationManager().onGetRTBSuccess(format, sceneIndex, scene);
	}

	public void onRequestFailed(AdFormat format, int sceneIndex) {
		ObveRia.Instance.getMediationManager().onGetRTBFail(format, sceneIndex);
	}
}
