/*
 * Decodes a split string into a spline object and a distance along it. The first two characters
 * name a tagged path, and the third gives a fraction of that spline's length.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using UnityEngine.UI;


namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Thunderbox")]
	[Tooltip("Turns a split into a spline and distance.")]
	public class decodeSplit : ArrayListActions
	{
		[ActionSection("Coded Split In")]
        [Tooltip("The split string.")]
		public FsmString theSplit;

		[ActionSection("Sensible Data Out")]
		[Tooltip("The spline.")]
		public FsmGameObject theSpline;
		[Tooltip("The distance.")]
		public FsmFloat theDistance;

		
		public override void Reset()
		{
			theSplit = null;
			theSpline = null;
            theDistance = null;
			
		}
		
		
		public override void OnEnter()
		{
            GameObject[] allPaths = GameObject.FindGameObjectsWithTag("Path");
            // The decoded number is left-padded with zeros to three characters, so a decoded "7"
            // gives the name "Path007".
            string path = base64.decodeFull(theSplit.Value.Substring(0,2));
            while (path.Length<3)
            {
                path = "0" +path;
            }
            path = "Path" + path;
           
			theSpline.Value = null;
			for(int i = 0;i<allPaths.Length;i++)
			{
				if(allPaths[i].name == path)
				{
					theSpline.Value = allPaths[i];
					break;
				}
			}

			int distanceFactor = base64.decodeQuick(theSplit.Value.Substring(2,1));
            // Dividing by 64 turns the decoded factor into a fraction of the spline: a factor of
            // 32 gives 0.5, which is half of the CurvySpline Length.
            float splineDistance = distanceFactor / 64f;

			// theSpline is cleared, then set when a name matches; with no spline the distance is 0.
			if(theSpline.Value!=null)
			{
				theDistance.Value = splineDistance*theSpline.Value.GetComponent<CurvySpline>().Length;

			}
			else
			{
				theDistance.Value = 0;
			}
			
			
            Finish();
			
		}
		
		
	}
}
