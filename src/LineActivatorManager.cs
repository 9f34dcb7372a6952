/*
 * Unlocks the activable lines of a color when every activator point of that color has a brick on
 * it, and locks them otherwise. Awake collects the activable MovementLineScripts under this object
 * and counts the activator LinePointScripts per color. Points then report through
 * AddActiveLineActivator and RemoveActiveLineActivator, and each change recounts that color and
 * switches its lines.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DarkTonic.MasterAudio;
using AssemblyCSharpfirstpass;

public class LineActivatorManager : MonoBehaviour {

	/// <summary>
	/// Overwritten by each Awake, so the last manager to awaken is the one used.
	/// </summary>
	public static LineActivatorManager instance;
	
	private List<KeyValuePair<ELineActivatorColor, MovementLineScript>> activableLines;
	
	// for each activatorLine color, count how many points there are
	private List<KeyValuePair<ELineActivatorColor, int>> lineActivatorPointsTotal;
	
	// when a point activator has a brick hitting it, the activator sends it here
	private List<KeyValuePair<ELineActivatorColor, LineActivatorPoint>> activeLineActivatorPoints;
	
	// Use this for initialization
	void Awake () {
		instance = this;
		

		
		activableLines = new List<KeyValuePair<ELineActivatorColor, MovementLineScript>>();
		lineActivatorPointsTotal = new List<KeyValuePair<ELineActivatorColor, int>>();
		activeLineActivatorPoints = new List<KeyValuePair<ELineActivatorColor, LineActivatorPoint>>();

		// populating the activableLines
		MovementLineScript[] movementLines = this.GetComponentsInChildren<MovementLineScript>();
		
		for(int iML = 0; iML < movementLines.Length; iML++) {
			
			if(movementLines[iML].isActivableLine) {
				activableLines.Add(new KeyValuePair<ELineActivatorColor, MovementLineScript>(movementLines[iML].eActivableLineColor, movementLines[iML]));
			}
		}
		
		
		LinePointScript[] linePoints = this.GetComponentsInChildren<LinePointScript>();
		
		for(int iLP = 0; iLP < linePoints.Length; iLP++) {
			if(linePoints[iLP].isLineActivator) {
				
				bool foundLineColorInTotalList = false;
				int lineColorIndex = 0;
				
				for(int i = 0; i < lineActivatorPointsTotal.Count; i++) {
					// A linear search for the existing count of this color.
					if(lineActivatorPointsTotal[i].Key == linePoints[iLP].eLineActivatorColor) {
						lineColorIndex = i;
						foundLineColorInTotalList = true;
						break;
					}
				}
				
				// KeyValuePair is immutable, so the count is replaced by removing the pair and
				// appending a new one, which moves that color to the end of the list.
				if(foundLineColorInTotalList) {
					int oldQty = lineActivatorPointsTotal[lineColorIndex].Value;
					lineActivatorPointsTotal.RemoveAt(lineColorIndex);
					lineActivatorPointsTotal.Add(new KeyValuePair<ELineActivatorColor, int>(linePoints[iLP].eLineActivatorColor, oldQty + 1));
				} else {
					lineActivatorPointsTotal.Add(new KeyValuePair<ELineActivatorColor, int>(linePoints[iLP].eLineActivatorColor, 1));
				}
			}
		}
		
	}
	
	public void AddActiveLineActivator(LineActivatorPoint activePoint) {
		
		KeyValuePair<ELineActivatorColor, LineActivatorPoint> keyValuePairActivePoint = new KeyValuePair<ELineActivatorColor, LineActivatorPoint>(activePoint.eLineActivatorColor, activePoint);
		
		// A point that is already active is ignored, so a repeated report neither counts twice nor
		// switches lines again.
		if(!activeLineActivatorPoints.Contains(keyValuePairActivePoint)) {
			activeLineActivatorPoints.Add(keyValuePairActivePoint);

			CheckAndChangeLinesState(activePoint.eLineActivatorColor);
		}
	}
	
	public void RemoveActiveLineActivator(LineActivatorPoint activePoint) {
		
		KeyValuePair<ELineActivatorColor, LineActivatorPoint> keyValuePairActivePoint = new KeyValuePair<ELineActivatorColor, LineActivatorPoint>(activePoint.eLineActivatorColor, activePoint);
		
		// Removal matches both color and point; the recount runs even when the pair was not
		// present.
		activeLineActivatorPoints.Remove(keyValuePairActivePoint);
		
		CheckAndChangeLinesState(activePoint.eLineActivatorColor);
	}

	/// <summary>
	/// Example: three red activator points with two active lock the red lines, and the third
	/// activation unlocks them. A color with no counted points changes nothing. Otherwise
	/// LineManagerMachine.StartSetLinePointTriggersCO is started with 0.2 in either case.
	/// </summary>
	private void CheckAndChangeLinesState(ELineActivatorColor lineActivatorColorToCheck) {
		
		int activePointsForTheColorCount = 0;
		
		for(int iACount = 0; iACount < activeLineActivatorPoints.Count; iACount++) {
			if(activeLineActivatorPoints[iACount].Key == lineActivatorColorToCheck) {
				activePointsForTheColorCount++;
			}
		}
		
		for(int iLTC = 0; iLTC < lineActivatorPointsTotal.Count; iLTC++) {
			
			if(lineActivatorPointsTotal[iLTC].Key == lineActivatorColorToCheck) {

				if(lineActivatorPointsTotal[iLTC].Value == activePointsForTheColorCount) {
					UnlockLines(lineActivatorColorToCheck);
					
					LineManagerMachine.instance.StartSetLinePointTriggersCO(0.2f);
				} else {
					LockLines(lineActivatorColorToCheck);
					
					LineManagerMachine.instance.StartSetLinePointTriggersCO(0.2f);
				}
			}
		}

		
	}

	private void UnlockLines(ELineActivatorColor lineColor) {
		
		for(int i = 0; i < activableLines.Count; i++) {
			
			if(activableLines[i].Key == lineColor) {
				// Every matching line is enabled and plays the sound, even one that is already
				// active.
				activableLines[i].Value.EnableActivableLine();
			
				MasterAudio.PlaySound(AudioConfig.CLIP_LINES_ACTIVATED);
			}
		}
	}

	private void LockLines(ELineActivatorColor lineColor) {

		for(int i = 0; i < activableLines.Count; i++) {
			
			// Only lines that are currently active get disabled, so locking an already locked
			// color is silent.
			if(activableLines[i].Key == lineColor && activableLines[i].Value.isActivableLineActive) {
				activableLines[i].Value.DisableActivableLine(lineColor);

				MasterAudio.PlaySound(AudioConfig.CLIP_LINES_DEACTIVATED);
			}
		}
		
	}

	void Start () {
	}
	
	void Update () {
	
	}
}
