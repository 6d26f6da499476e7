/*
 * Ties the ending step's components together: it lazily fetches and caches the controller,
 * parameters, visual setup and UI controller from the same GameObject, and copies results of
 * earlier steps into EndingParameters for EndingController.Launch to read.
 */
using UnityEngine;

public class EndingMiniGame : AbstractMiniGame
{
    protected EndingController endingController;
    protected EndingParameters endingParameters;
    protected EndingVisualSetup endingVisualSetUp;
    protected EndingUIController endingUIController;

    #region Get&Set
    public EndingController Controller
    {
        // Each getter calls GetComponent only while its cache is null, so a missing component is
        // looked up again on every access.
        get
        {
            if (endingController == null)
                endingController = GetComponent<EndingController>();

            return endingController;
        }
    }

    public EndingParameters Parameters
    {
        get
        {
            if (endingParameters == null)
                endingParameters = GetComponent<EndingParameters>();

            return endingParameters;
        }
    }

    public EndingVisualSetup VisualSetUp
    {
        get
        {
            if (endingVisualSetUp == null)
                endingVisualSetUp = GetComponent<EndingVisualSetup>();

            return endingVisualSetUp;
        }
    }

    public EndingUIController UIController
    {
        get
        {
            if (endingUIController == null)
                endingUIController = GetComponent<EndingUIController>();

            return endingUIController;
        }
    }
    #endregion

    public override void ReceiveData(LevelController2.GameStep from, CommonReferences references)
    {
        base.ReceiveData(from, references);

        // Casting supplies only the bonus; reeling supplies the caught fish and outcome; hooking
        // clears the fish so Launch takes the failure path; other steps change no ending
        // parameters here.
        if (from == LevelController2.GameStep.Casting)
        {
            this.Parameters.castingBonus = references.bonus;
        }

        if (from == LevelController2.GameStep.Reeling)
        {
            this.Parameters.selectedFish = references.basicFish;
            this.Parameters.wonMiniGame = references.wonMiniGame;
            this.Parameters.failedStatus = references.failedStatus;
        }

        if (from == LevelController2.GameStep.Hooking)
        {
            this.Parameters.selectedFish = null;
            this.Parameters.wonMiniGame = false;
            this.Parameters.failedStatus = references.failedStatus;
        }
    }
}
