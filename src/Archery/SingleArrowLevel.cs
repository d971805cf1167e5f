/*
 * Base for levels that have one arrow at a time from arrowGenerator. It generates the arrow at
 * start and after each shot, and calls the beforeArrowFired hook before firing. Subclasses can
 * override which generator, position and rotation a rescue restores. onArrowReset runs after the
 * reset finishes.
 */
using UnityEngine;
using DG.Tweening;

namespace Archery
{
	public abstract class SingleArrowLevel : BaseLevel
	{
		
		public ArrowGenerator arrowGenerator;
		
		private GameObject currentArrow;
		
		protected override void Start()
		{
			// The base setup runs before the first arrow exists.
			base.Start();
			
			currentArrow = generateArrow();
		}
		
		protected override void FireArrow()
		{
			if (currentArrow != null)
			{
				beforeArrowFired(currentArrow);
				currentArrow.GetComponent<ArrowController>().addForce();
			}
			
			
			
		}
		
		protected override void onNextArrow()
		{
			Debug.Log("onNextArrow");
			currentArrow = generateArrow();
		}
		
		protected virtual GameObject generateArrow()
		{
			return arrowGenerator.generateArrow();			
			
		}

		protected virtual void beforeArrowFired(GameObject arrow)
		{
			
		}
		
		protected override int getArrowLeftCount()
		{
			return arrowGenerator.getArrowLeftCount();	
		}
		
		protected override bool hasArrowExist()
		{
			return currentArrow != null;
		}
		
		protected override void DoGameRescueAction()
		{
			// By default these come from the current generator's arrowLocation and rotation.
			// Levels with moving or spinning arrows override them with values saved at firing.
			Vector3 currentPosition = GetCurrentArrowPosition();
			Vector3 currentRotation = GetCurrentArrowRotation ();

			GetCurrentArrowGenerator ().ResetArrow (currentArrow, currentPosition, currentRotation,onResetCompleted);
		}
		
		protected virtual ArrowGenerator GetCurrentArrowGenerator() {
			return arrowGenerator;
		}

		protected virtual Vector3 GetCurrentArrowPosition()
		{
			return GetCurrentArrowGenerator ().arrowLocation;
		}

		protected virtual Vector3 GetCurrentArrowRotation() {
			return GetCurrentArrowGenerator ().GetArrowRotation ();
		}

		private void onResetCompleted() {
			// Rescue completion is reported before subclasses re-enable movement on the returned
			// arrow.
			onGameRescueCompleted ();
			onArrowReset (currentArrow);
		}

		protected virtual void onArrowReset(GameObject arrow) {

		}


	}
}
