using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace PixelEngine
{
    // Delegate that will tell us when our step in the sequence is over.
    public delegate bool FinishCheck(PixObject obj);
    // Delegate we can use to check each frame during the sequence.
    public delegate void UpdateAction(float timeSeconds);
 
    public class SequenceStep
    {
        public SequenceStep()
        {
        }

        private System.Action startAction;
        private FinishCheck finishCheck;
        private UpdateAction updateAction;
        private float stepLengthSeconds = 0.0f;

        // This is called when the step is starting up.
        public System.Action StartAction
        {
            get { return startAction; }
            set { startAction = value; }
        }
        // How long we want to wait after this step starts before moving onto the 
        //  next one. Leave this field alone and use FinishCheck if you don't know ahead of time
        //  how long you want to wait. Don't use both, because nulling this value out is how things 
        //  disambiguate between the 2 things.
        public float StepLengthSeconds
        {
            get { return stepLengthSeconds; }
            set { stepLengthSeconds = value; }
        }
        // If you have a condition where the step is finished, implement your own finishcheck.
        public FinishCheck FinishCheck
        {
            get { return finishCheck; }
            set { finishCheck = value; }
        }
        // If you need to do something while you're waiting for the final condition.
        public UpdateAction UpdateAction
        {
            get { return updateAction; }
            set { updateAction = value; }
        }
    }

    // For in-game sequences where you want to trigger something to happen after a bit of time, 
    // or when a condition is reached.
    public class ScriptedSequence : PixObject
    {
        IList<SequenceStep> steps;

        float stepSeconds = 0.0f;
        int currentStep = 0;

        public IList<SequenceStep> Steps
        {
            get { return steps; }
            set { steps = value; }
        }
        public float StepSeconds
        {
            get { return stepSeconds; }
        }
        public bool Finished
        {
            get { return currentStep == steps.Count; }
        }

        public bool RemoveFromSceneOnFinish { get; set; }

        // Start the current step, and after the steps are completed, start the next one!
        public virtual void Start()
        {
            currentStep = 0;
            StartStep();
        }

        private void StartStep()
        {
            stepSeconds = 0.0f;
            if(steps[currentStep].StartAction!=null)
                steps[currentStep].StartAction();
        }

        // When finished, remove this from the scene
        public override void Update(float secondsElapsed)
        {
            // All steps done; the sequence stays inert, removing itself from the scene only if
            // asked.
            if (currentStep == steps.Count)
            {
                if(RemoveFromSceneOnFinish)
                {
                    scene.RemoveObject(this);
                }
                return;
            }

            // Are we mid-update on a step? Get that wrapped up.
            if (steps[currentStep].UpdateAction != null)
                steps[currentStep].UpdateAction(secondsElapsed);

            stepSeconds += secondsElapsed;

            // There's a finish check function that determines when the current wait is over.
            bool finished = false;
            if (steps[currentStep].FinishCheck != null)
            {
                finished = steps[currentStep].FinishCheck(this);
            }

            // And there's a non-zero step length that ends the wait once it has elapsed.
            if(!finished && (steps[currentStep].FinishCheck==null || steps[currentStep].StepLengthSeconds>0) )
                finished = stepSeconds > steps[currentStep].StepLengthSeconds;

            if(finished)
            {
                NextStep();
            }
        }

        // Used for tricksy situations only.
        public void NextStep()
        {
            currentStep++;
            if (currentStep < steps.Count)
                StartStep();
        }
    }
}
