/*
 * Shared ending state: transforms bound by EndingController.InitController, the round result set
 * by EndingMiniGame.ReceiveData and cleared by Stop, and tuning values.
 */
using UnityEngine;

public class EndingParameters : AbstractMGParameters {

    public Transform fishEndTransform;
    public Transform cameraEndTransform;
    public Transform cameraFinishTransform;
    public Transform cameraTransform;
    public float inverseAnimationSpeed;

    public float castingBonus;

    public BasicFish selectedFish;
    public bool wonMiniGame;
    public ScriptUIFinishScreen.FailedStatus failedStatus;

    public Material endingLineMaterial;
}
