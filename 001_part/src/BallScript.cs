/*
 * Moves a ball across the board each frame and resolves what it runs into. Update first advances
 * the freeze state machine and fades the post-bounce speed boost. It then moves the ball by force
 * times five speed factors and checks every reflector line for a crossing; Bounce turns the ball
 * and removes the line. Next come trigger-box pickups, then the ball target (Win), then the board
 * edges. Start must run first, because every later step reads boardScript and plantObjectScript;
 * once Die or Win sets dead, the target and edge checks stop.
 */
using UnityEngine;

public class ballScript : MonoBehaviour {
	/// <summary>
	/// Direction of travel. Bounce and solid boxes rewrite it, and every hit test treats the ball
	/// as moving along x unless force.x is 0.
	/// </summary>
	public Vector3 force;
	public float speed = 2f;
	public float tempSpeedBoost = 1f;
	public GameObject boardObject;
	/// <summary>
	/// Half-width, in local units, of the band across the direction of motion in which a crossing
	/// still counts as a hit.
	/// </summary>
	public int marginOfError = 50;
	public GameObject inTrigger;
	public GameObject plantObject;
	/// <summary>
	/// Set by Die and Win after they destroy this object, so the later target and edge checks in
	/// that same Update do not fire again.
	/// </summary>
	bool dead;
	/// <summary>
	/// Value of isFrozen at the end of the previous Update; a change from false to true is what
	/// starts the slow-down phase.
	/// </summary>
	bool prevIsFrozen;
	bool isFrozen;
	/// <summary>
	/// Seconds the ball holds at reduced speed between slowing down and resuming; a freeze trigger
	/// sets it from the board stage.
	/// </summary>
	float freezeDuration;
	float freezeInOutDuration = 0.2f;
	float freezeTimer;
	/// <summary>
	/// Movement multiplier that is 1 at normal speed; it is cut each frame while slowing down and
	/// ramped back while resuming.
	/// </summary>
	float freezeSpeedCorrect = 1;
	bool isSlowingDown;
	bool isResumingSpeed;
	/// <summary>
	/// Local position of the freeze trigger that last froze the ball.
	/// </summary>
	Vector3 freezeCenter;
	public GameObject ballSurround;
	public GameObject puppeteerObject;
	prototypeBoard boardScript;
	plantScript plantObjectScript;

	/// <summary>
	/// Extra speed factor after a bounce: Bounce sets it to 2 and Update fades it back to 1.
	/// </summary>
	public float bounceSpeedUp = 1f;
	/// <summary>
	/// Seconds the fade of bounceSpeedUp from 2 to 1 takes, e.g. 0.5 ends it in half a second.
	/// </summary>
	public float bounceSpeedFade = 1f;
	public AudioController audioControllerScript;

	// Use this for initialization
	public void Start () {
		// Caches the board's script and, through it, the audio controller and the plant. So
		// boardObject must be assigned before Start, and the board must already hold its
		// plantObject.
		boardScript = (prototypeBoard)boardObject.GetComponent(typeof(prototypeBoard));
		audioControllerScript = ((prototypeBoard)boardObject.GetComponent(typeof(prototypeBoard))).audioControllerScript;
		plantObject = boardScript.plantObject;
		plantObjectScript = (plantScript)plantObject.GetComponent(typeof(plantScript));
	}
	
	/// <summary>
	/// Raising isFrozen is enough to start a freeze: the next Update sees it against prevIsFrozen,
	/// resets freezeTimer and begins slowing down.
	/// </summary>
	public void FreezeBall(Vector3 destination) {
		isFrozen = true;
		freezeTimer = 0;
		freezeTimer += Time.deltaTime;
	}
	
	// Update is called once per frame
	public void Update () {
	    if (bounceSpeedUp > 1) {
            bounceSpeedUp -= Time.deltaTime / bounceSpeedFade;
        } else {
          bounceSpeedUp = 1;
        }

        if (isFrozen) {
            // True only on the first frozen frame, so a freeze trigger hit while already frozen
            // does not restart the slow-down.
            if ((prevIsFrozen == false) && (isFrozen == true)) {
                isSlowingDown = true;
                freezeTimer = 0;
            }

            if (isSlowingDown) {
                freezeTimer += Time.deltaTime;
                // Compounds once per frame, so the slowest speed depends on frame rate: at 60 fps
                // over 0.2 s, about 12 frames leave 0.75^12, roughly 0.03.
                freezeSpeedCorrect *= .75f;
                if (freezeTimer >=  freezeInOutDuration) {
                    isSlowingDown = false;
                    freezeTimer = 0;
                }
            } 
            else if (isResumingSpeed) {
                freezeTimer += Time.deltaTime;
                // Ramps linearly from 0 back to 1 over freezeInOutDuration, then is set to exactly 1,
                // also when a ramp of zero or less (from stage 10) ends at once.
                freezeSpeedCorrect = freezeTimer/freezeInOutDuration;
                if (freezeTimer >= freezeInOutDuration) {
                    freezeSpeedCorrect = 1;
                    freezeTimer = 0;
                    isResumingSpeed = false;
                    isFrozen = false;
                }
            }
            
            else {
                // Hold phase: speed stays where the slow-down left it until freezeTimer passes
                // freezeDuration, then the resume ramp starts from a reset timer.
                freezeTimer += Time.deltaTime;

                if (freezeTimer > freezeDuration) {
                    isResumingSpeed = true;
                    freezeTimer = 0;
                }
            }
        }
        // Recorded after the state machine so the next frame can detect a fresh freeze.
        prevIsFrozen = isFrozen;

        // Store last position of this object to calculate when it crosses the reflector line
	    Vector3 oldPos = transform.localPosition;
        // Move ball. It  will auto correct when it gets close to a reflector line so it always hits the correct point.
        transform.localPosition = transform.localPosition + force * Time.deltaTime * speed * tempSpeedBoost * bounceSpeedUp * freezeSpeedCorrect;
		bool bounced = false;
		
		for (int reflectNumber = 0; reflectNumber < boardScript.reflectorLines.length; reflectNumber++) { 
		
		    GameObject reflect = (GameObject)boardScript.reflectorLines[reflectNumber];
		    reflector reflectScript = (reflector)reflect.GetComponent(typeof(reflector));
		    // Hits are tested against the segment's midpoint, e.g. point0 (0,0) and point1 (0,100)
		    // give (0,50).
		    Vector2 reflectorPos = reflectScript.point0 + ((reflectScript.point1 - reflectScript.point0) / 2);
	
			bool firstInRange = false;  // X axis if force.x <> 0, else Y axis. X axis is either Y or X axis relative to force.
			bool secondInRange = false; // Y axis if force.x <> 0, else X axis. Y axis is either Y or X axis relative to force.
			// With force (1,0), a midpoint of (200,50), oldPos.x 198 and a new x of 203, the
			// crossing test passes. A y of 30 lies within the default margin of 50, so the ball
			// bounces.
			if (force.x == 0) {
				// If the change that has just been made takes us past a reflector line (or essentially crosses it), bounce.
				if (transform.localPosition.y >= reflectorPos.y && oldPos.y <= reflectorPos.y || transform.localPosition.y <= reflectorPos.y && oldPos.y >= reflectorPos.y) {
					secondInRange = true;
				}
				// Also check a marginOfError +/- the reflector line's bounds to we don't overshoot it.
				if (transform.localPosition.x >= reflectorPos.x - marginOfError && transform.localPosition.x <= reflectorPos.x + marginOfError) {
				    firstInRange = true;
				}
			} else {
				if (transform.localPosition.x >= reflectorPos.x && oldPos.x <= reflectorPos.x || transform.localPosition.x <= reflectorPos.x && oldPos.x >= reflectorPos.x) {
					firstInRange = true;
				}
				if (transform.localPosition.y >= reflectorPos.y - marginOfError && transform.localPosition.y <= reflectorPos.y + marginOfError) {
					secondInRange = true;
				}
			}
			
			
			
			if (firstInRange) {
				if (secondInRange) {
					Bounce (reflectNumber, reflectorPos);
					bounced = true;
				}
			}
		}
		
		
		
		// Triggers
		GameObject newInTrigger = null;
		// When several boxes contain the ball, the last one in triggerBoxes wins. Each box spans
		// GridSize/2 on either side of its centre, e.g. GridSize 100 and a box at (100,0) cover x
		// from 50 to 150.
		foreach (GameObject trigger in boardScript.triggerBoxes) {
			if (transform.localPosition.x >= (trigger.transform.localPosition.x - (boardScript.GridSize/2))
				&& transform.localPosition.x <= (trigger.transform.localPosition.x + (boardScript.GridSize/2))
				&& transform.localPosition.y >= (trigger.transform.localPosition.y - (boardScript.GridSize/2))
				&& transform.localPosition.y <= (trigger.transform.localPosition.y + (boardScript.GridSize/2))) {
				newInTrigger = trigger;
			}
		}
		// Effects run only on frames without a bounce, and only when the ball enters a box other
		// than the one it was in last frame, so a box fires once per visit. On bounce frames
		// inTrigger keeps its old value.
		if (!bounced) {
			if(newInTrigger != null && newInTrigger != inTrigger) {
				// Do whatever else the trigger does
				targetPoint targetPointScript = (targetPoint)newInTrigger.GetComponent(typeof(targetPoint));
				// A box that is already being removed gives no effect but still becomes inTrigger.
				if (!targetPointScript.isRemoving) {
					if (targetPointScript.addTimePercentage>0) {
			            // Adds a share of the current cap, e.g. 0.1 of a cap of 60 adds 6.
			            boardScript.timeLeft = boardScript.timeLeft + (targetPointScript.addTimePercentage * boardScript.currentTimeCap);
			        }
			        if (targetPointScript.cumulativeBonus > 0) {
    			        //When picked up, increases by 1.
    			        boardScript.triggersEntered += 1;
    			        
    			        // The bonus, burst and sound come only from the box that brings the count
    			        // up to triggerCumulativeTotal; earlier cumulative boxes are just counted
    			        // and removed.
    			        if (boardScript.triggersEntered >= boardScript.triggerCumulativeTotal) {
    			            //Points to be added if this trigger is the last
    			            
    			            GameObject newParticleBurst = Instantiate(targetPointScript.hitEffect);
				            newParticleBurst.transform.SetParent(targetPointScript.transform.parent, false);
				            newParticleBurst.transform.position = targetPointScript.transform.position;
                            
    			            boardScript.UpdateScore((int)targetPointScript.cumulativeBonus,  new Vector3(newInTrigger.transform.localPosition.x, newInTrigger.transform.localPosition.y, 0));
    			            AudioController.Play("Gameplay_GUI_PointsTile" , new Vector3(0,0,1), audioControllerScript.gameObject.transform);
    			        }
    			        //Regardless of if it was the last item or not, need to remove it.
    			        targetPointScript.Remove();
    			    } if (targetPointScript.speedEffect != 0) {
			            float brighteningRate = 1f;
			            // Any speed pickup sets the ball surround image to full opacity.
			            Color oldColor = ballSurround.GetComponent<UnityEngine.UI.Image>().color;
                        oldColor.a = brighteningRate;
                        ballSurround.GetComponent<UnityEngine.UI.Image>().color = oldColor;
			            if (targetPointScript.speedEffect > 0) {
			                // Steps of 0.25 while below 1.75, so from 1 the boost tops out at 2
			                // after four pickups.
			                if (tempSpeedBoost < 1.75f) {
		                		tempSpeedBoost += 0.25f;
						}
						
						//play sound
						AudioController.Play("Gameplay_GUI_SpeedUp", new Vector3(0,0,1), audioControllerScript.gameObject.transform);
						} else {
							// Steps of 0.125 while above 0.25, so from 1 six pickups reach the
							// floor of 0.25.
							if (tempSpeedBoost > .25f) {
								tempSpeedBoost -= .125f;
							}
							AudioController.Play("Gameplay_GUI_SlowDown" , new Vector3(0,0,1), audioControllerScript.gameObject.transform);
						}
					}
					
					// The cumulative count was raised above, so a box that completes the set does
					// not also pay pointsReward.
					if (targetPointScript.pointsReward > 0 && boardScript.triggersEntered < boardScript.triggerCumulativeTotal) {
						boardScript.UpdateScore((int)targetPointScript.pointsReward,  new Vector3(newInTrigger.transform.localPosition.x, newInTrigger.transform.localPosition.y, 0));
						AudioController.Play("Gameplay_GUI_PointsTile" , new Vector3(0,0,1), audioControllerScript.gameObject.transform);
					}
					// A solid box scores like a reflector bounce and sends the ball straight back
					// by negating both axes.
					if (targetPointScript.isSolid) {
						boardScript.UpdateScore(boardScript.pointsPerBounce,  new Vector3(newInTrigger.transform.localPosition.x, newInTrigger.transform.localPosition.y, 0));
						plantObjectScript.GrowthSpurt(.1f);
						AudioController.Play("Gameplay_GUI_Bounce" , new Vector3(0,0,1), audioControllerScript.gameObject.transform);
						// Bounce when it hits it
						force.x = -force.x;
						force.y = -force.y;
					}
					if (targetPointScript.swapsTarget) {
						//Move the target somewhere else.
						GameObject triggerTarget = boardScript.ballTarget;
						
						// Unparented with worldPositionStays false, so the local position keeps
						// its values for the comparison below and for re-parenting to the board.
						triggerTarget.transform.SetParent(null, false);
						
						Vector3 randLocation = Vector3.zero;
						// Draws random spawn points until one differs from the target's current
						// local position; setting i to 1000 ends the loop, and setting it to 0
						// keeps drawing.
						for (int i = 0; i < 10; i++) {
							int randSpot = Random.Range(0, boardScript.potentialSpawns.length);
							randLocation = (Vector3)(boardScript.potentialSpawns[randSpot]);
							if (triggerTarget.transform.localPosition == randLocation) {
								i = 0;
							} else {
								i = 1000;
							}
						}
						
						triggerTarget.transform.localPosition = randLocation;
						
						triggerTarget.transform.SetParent(boardObject.transform, false);
						
						AudioController.Play("Gameplay_GUI_ChangeTarget" , new Vector3(0,0,1), audioControllerScript.gameObject.transform);
					}
					
					if (targetPointScript.freezeBall) {
						// The slow-down begins at the top of the next Update, when the state
						// machine sees the change.
						isFrozen = true;
						freezeCenter = targetPointScript.transform.localPosition;
						// Longer holds and shorter ramps at higher stages, e.g. stage 4 holds 1 s
						// and ramps in 0.6 s; from stage 10 the ramp is zero or negative and ends
						// at once, back at full speed.
						freezeDuration = boardScript.stage * .25f;
						freezeInOutDuration = 1-(boardScript.stage * .1f);
						AudioController.Play("Gameplay_GUI_SlowDown" , new Vector3(0,0,1), audioControllerScript.gameObject.transform);
					}
					
				}
			}
			inTrigger = newInTrigger;
		}
		// If it hits the target, Win.
		if (!dead) {
			// Need to check if the ball target exists before this.
			if (boardScript.ballTarget == null) {
			} else {
			    // Same crossing-plus-margin test as for reflectors, run against the target's
			    // centre; a hit calls Win with respawn.
			    GameObject ballTargetObject = boardScript.ballTarget;
			    bool firstInRange = false;
			    bool secondInRange = false;
			    if (force.x == 0) {
				    if (transform.localPosition.y >= ballTargetObject.transform.localPosition.y && oldPos.y <= ballTargetObject.transform.localPosition.y || transform.localPosition.y <= ballTargetObject.transform.localPosition.y && oldPos.y >= ballTargetObject.transform.localPosition.y) {
				    	secondInRange = true;
				    }
				    if (transform.localPosition.x >= ballTargetObject.transform.localPosition.x - marginOfError && transform.localPosition.x <= ballTargetObject.transform.localPosition.x + marginOfError) {
				        firstInRange = true;
				    }
			    } else {
				    if (transform.localPosition.x >= ballTargetObject.transform.localPosition.x && oldPos.x <= ballTargetObject.transform.localPosition.x || transform.localPosition.x <= ballTargetObject.transform.localPosition.x && oldPos.x >= ballTargetObject.transform.localPosition.x) {
				    	firstInRange = true;
				    }
				    if (transform.localPosition.y >= ballTargetObject.transform.localPosition.y - marginOfError && transform.localPosition.y <= ballTargetObject.transform.localPosition.y + marginOfError) {
				    	secondInRange = true;
				    }
			    }
			    if (firstInRange) {
				    if (secondInRange) {
					    Win(true);
					
				    }
			    }
			}
		}
		
		// Only the edge the ball moves toward is tested, e.g. GridSize 100 and currentWidth 5 put
		// the x limits at ±300. In a tutorial, leaving the board counts as a tutorial death and
		// goes through Win; otherwise it only sets shouldEnd on the board.
		if (!dead) {
			// If ball goes off board
			if (force.x > 0) {
				if (transform.localPosition.x > boardScript.GridSize * (boardScript.currentWidth+1)/2) {
					if(boardScript.tutorialStage > 0) {
						boardScript.tutorialDeath = true;
						 Win(true);
					} else {
						boardScript.shouldEnd = true;
					}
				}
			}
			if (force.x < 0) {
				if (transform.localPosition.x < boardScript.GridSize * -(boardScript.currentWidth+1)/2) {
					if(boardScript.tutorialStage > 0) {
						boardScript.tutorialDeath = true;
						 Win(true);
					} else {
						boardScript.shouldEnd = true;
					}
				}
			}
			if (force.y > 0) {
				if (transform.localPosition.y > boardScript.GridSize * (boardScript.currentHeight+1)/2) {
					if(boardScript.tutorialStage > 0) {
						boardScript.tutorialDeath = true;
						 Win(true);
					} else {
						boardScript.shouldEnd = true;
					}
				}
			}
			if (force.y < 0) {
				if (transform.localPosition.y < boardScript.GridSize * -(boardScript.currentHeight+1)/2) {
					if(boardScript.tutorialStage > 0) {
						boardScript.tutorialDeath = true;
						 Win(true);
					} else {
						boardScript.shouldEnd = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// Snaps the ball to the reflector midpoint, turns force by the wall's orientation, and records
	/// the outgoing direction and ball speed on the reflector. It then removes the line, scores
	/// pointsPerBounce at the bounce point and grows the plant by 0.1. Setting bounceSpeedUp to 2
	/// makes the ball leave fast, fading back over bounceSpeedFade.
	/// </summary>
	public void Bounce (int reflectNumber, Vector2 bouncePoint) {
		//This resets the ball to the edge of the reflector to make a nice bounciness curve.
		
		bounceSpeedUp = 2f;
		
		AudioController.Play("Gameplay_GUI_Bounce" , new Vector3(0,0,1), audioControllerScript.gameObject.transform);
		transform.localPosition = new Vector3 (bouncePoint.x, bouncePoint.y, 0);
		Vector3 newClashDirection = new Vector3(0,0,0);
		
		 object reflectObject = boardScript.reflectorLines[reflectNumber];
		 
		 // Entries are coerced through the Boo runtime when they are not already typed as
		 // GameObject.
		 if ( !(reflectObject is GameObject) )
	     	reflectObject = (GameObject) Boo.Lang.Runtime.RuntimeServices.Coerce( reflectObject, typeof(GameObject) );
		 GameObject reflect = (GameObject) reflectObject;
		 reflector reflectScript = (reflector)reflect.GetComponent(typeof(reflector));
		 
			// Horizontal or veritcal wall
        
			if (reflectScript.point0.x == reflectScript.point1.x) {
				// A vertical wall flips x and a horizontal wall flips y; newClashDirection keeps
				// only the flipped component.
				force.x = -force.x;
				newClashDirection.x = force.x;
			} else if (reflectScript.point0.y == reflectScript.point1.y) {
				force.y = -force.y;
				newClashDirection.y = force.y;
			} else {
			// Diagonal wall
			
				if (force.x == 0) {
					// A diagonal turns vertical motion into horizontal, and the sign follows the
					// segment's lean. E.g. force (0,1) against point0 (0,0) and point1 (1,1) takes
					// both else branches, giving force (1,0) and newClashDirection (1,-1).
					if (reflectScript.point0.y >= reflectScript.point1.y) {
						if (reflectScript.point0.x >= reflectScript.point1.x) {
							force.x = force.y;
						} else {
							force.x = -force.y;
						}
					} else {
						if (reflectScript.point0.x >= reflectScript.point1.x) {
							force.x = -force.y;
						} else {
							force.x = force.y;
						}
					}
					newClashDirection.x = force.x;
					newClashDirection.y = -force.y;
					force.y = 0;
				} else {
					// E.g. force (1,0) against point0 (0,0) and point1 (1,1) takes both else
					// branches, giving force (0,1) and newClashDirection (-1,1).
					if (reflectScript.point0.x >= reflectScript.point1.x) {
						if (reflectScript.point0.y >= reflectScript.point1.y) {
							force.y = force.x;
						} else {
							force.y = -force.x;
						}
					} else {
						if (reflectScript.point0.y >= reflectScript.point1.y) {
							force.y = -force.x;
						} else {
							force.y = force.x;
						}
					}
					newClashDirection.x = -force.x;
					newClashDirection.y = force.y;
					force.x = 0;
				}
			}
	    
	    // End Bounce
        reflectScript.directionOfBounce = newClashDirection;
        reflectScript.bounceSpeed = speed;
        
        // Destroy reflect line

		boardScript.DestroyReflect(reflectNumber,true);
		
        boardScript.UpdateScore(boardScript.pointsPerBounce,  new Vector3(bouncePoint.x, bouncePoint.y, 0));
		plantObjectScript.GrowthSpurt(.1f);
	}
	
	/// <summary>
	/// In a tutorial, a death goes through Win with tutorialDeath set, which skips the win effects
	/// and goal score but still respawns. Otherwise the ball is destroyed with no respawn, and dead
	/// stops further checks.
	/// </summary>
	public void Die(bool respawn) {
		print("Tutorial stage = " + boardScript.tutorialStage);
		if(boardScript.tutorialStage > 0) {
			boardScript.tutorialDeath = true;
			 Win(true);
		} else {
			Destroy(this.gameObject);
			dead = true;
		}
	}
	
	/// <summary>
	/// Order matters: the target's position is read before Destroy(target) so the goal score can be
	/// placed on it. Unity defers Destroy(this.gameObject) to the end of the frame, so the rest of
	/// the method still runs. Time is added as timeBonusOnGoal of the cap even on a tutorial death.
	/// </summary>
	public void Win(bool respawn) {
		//stop from showing win animation etc on tutorial death
        if(boardScript.tutorialDeath) {
        	
        }
        else {
		    AudioController.Play("Gameplay_GUI_RoundComplete" , new Vector3(0,0,1), audioControllerScript.gameObject.transform);
		    plantObjectScript.GrowthSpurt(.25f);
		    boardScript.TargetSplashInitiate();
		}
		boardScript.updateTimeBar(boardScript.timeBonusOnGoal * boardScript.currentTimeCap);
		Destroy(this.gameObject);
		GameObject target = boardScript.ballTarget;
		Vector3 pointLocation = target.transform.localPosition;
		if(boardScript.tutorialDeath) {
        
		} else {
			boardScript.UpdateScore(boardScript.pointsPerGoal, pointLocation);
		}
		if(boardScript.tutorialStage > 0) boardScript.NextTutorialStage();
		Destroy(target);
		if (respawn) boardScript.SpawnBallAndTarget();
		dead = true;
	}

}
