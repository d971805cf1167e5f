/*
 * Base for levels that keep one arrow per generator returned by GetArrowGenerators and fire them
 * all at once. The level still has an arrow while any of them exists. The arrows-left count comes
 * from the first generator only. A rescue resets every arrow but reports completion through the
 * first one only.
 */
using UnityEngine;
using DG.Tweening;

namespace Archery {
	public abstract class MultipleArrowLevel : BaseLevel
	{
		private GameObject[] currentArrows;
		protected override void Start()
		{
			base.Start();
			
			currentArrows = generateArrow();

		}
		protected abstract ArrowGenerator[] GetArrowGenerators();
		
		protected override void FireArrow()
		{
			if (currentArrows != null)
			{
				for (int i=0;i< currentArrows.Length;i++){
					currentArrows[i].GetComponent<ArrowController>().addForce();
				}
				
			}
		}
		
		protected override void onNextArrow()
		{
			Debug.Log("onNextArrow");
			currentArrows = generateArrow();
		}
		
		protected override bool hasArrowExist()
		{
			if (currentArrows == null || currentArrows.Length == 0) {
				return false;
			}
			
			for (int i=0;i< currentArrows.Length;i++){
				if (currentArrows[i] != null) {
					return true;
				}
				
			}
			return false;
		}
		
		protected virtual GameObject[] generateArrow()
		{
			ArrowGenerator[] arrowGenerators = GetArrowGenerators ();
			
			// Arrow i comes from generator i, and that pairing is relied on by the rescue below.
			GameObject[] go = new GameObject[arrowGenerators.Length];
			
			for (int i=0;i < arrowGenerators.Length ;i ++) {
				go[i] = arrowGenerators[i].generateArrow();
			}

			return go;
		}
		
		protected override int getArrowLeftCount()
		{
			return GetArrowGenerators ()[0].getArrowLeftCount();
		}
		
		protected override void DoGameRescueAction()
		{
			ArrowGenerator[] arrowGenerators = GetArrowGenerators ();

			// Only the first reset carries the completion callback, so onGameRescueCompleted runs
			// once rather than once per arrow.
			arrowGenerators[0].ResetArrow(currentArrows[0],onGameRescueCompleted);

			for(int i =1;i<arrowGenerators.Length;i++){
				arrowGenerators[i].ResetArrow(currentArrows[i], null);
			}
			
		}
	}
}
