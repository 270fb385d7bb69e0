/*
 * Turns touches and numeric keypad presses during Playing into a save direction in buttonPressed
 * and passes it to the Animator's localDefesa integer. OnGUI sets the direction; Update resets the
 * Animator when the touch ends or, through the keyPressed and keyUp flags, when a key is released.
 * Codes are 1 top, 2 top-left, 3 top-right, 4 bottom-left, 5 bottom-right and -1 none. The top
 * zone needs alvosDisponiveis above 2 and the bottom zones need it above 3.
 */
using System;
using UnityEngine;

public class InputHandler : MonoBehaviour
{
	public CurrentGameData currentGameData;
	public int buttonPressed;
	public bool allowKeyboard;
	public bool keyPressed;
	public bool keyUp;
	
	private Rect topArea;
	private Rect topLeftArea;
	private Rect bottomLeftArea;
	private Rect topRightArea;
	private Rect bottomRightArea;
	
	private Transform myTransform;
	private Animator animator;
	
	
	void Start ()
	{
		allowKeyboard = true;
		keyPressed = false;
		keyUp = false;
		buttonPressed = -1;
		
		// Zones are in real pixels with y counted from the top, and are worked out once in Start.
		// On a 1920x1080 screen top-left covers y 324 to 729 and bottom-left starts at 742.5,
		// running past the bottom edge.
		topArea = new Rect(Screen.width/3f, Screen.height/8f, Screen.width/3f, Screen.height*3/8f);
		topLeftArea = new Rect(0, Screen.height*3/10f, Screen.width/3f, Screen.height*3/8f);
		bottomLeftArea = new Rect(0, Screen.height*0.6875f, Screen.width/3f, Screen.height*3/8f);
		topRightArea = new Rect(Screen.width*0.666666666f, Screen.height*3/10f, Screen.width/3f, Screen.height*3/8f);
		bottomRightArea = new Rect(Screen.width*0.666666666f, Screen.height*0.6875f, Screen.width/3f, Screen.height*3/8f);
		
		animator = GetComponent<Animator>();
		animator.SetInteger("animacaoEspera", 0);
		myTransform = transform;
		VoltarPosicaoInicial();
	}
	
	
	void Update ()
	{
		// Touch release: no touches, a direction still set, and no key held.
		if(Input.touchCount == 0 && buttonPressed != -1 && !keyPressed)
		{
			buttonPressed = -1;
			VoltarPosicaoInicial();
		}
		
		// A key release seen in OnGUI sets keyUp; it is handled here on the next Update and then
		// cleared.
		if(allowKeyboard && keyUp)
		{
			buttonPressed = -1;
			VoltarPosicaoInicial();
			keyUp = false;
		}
		
		// Pins the object to a fixed position every frame, whatever moved it.
		myTransform.position = new Vector3(0, 0, -2.1928f);
	}
	
	
	void OnGUI()
	{
		if(currentGameData.gameState == GameState.Playing)
		{
			// Cleared on every call, so a touch direction only lasts while a zone is touched; the
			// Animator keeps its last localDefesa until VoltarPosicaoInicial runs.
			buttonPressed = -1;
			
			if(Input.touchCount > 0)
			{
				
				Vector2 touchPosition = Input.GetTouch(0).position;
				// Touch y counts from the bottom and Rect y from the top, so it is flipped before
				// the zone tests.
				touchPosition.y = Screen.height - touchPosition.y;

				if(Input.GetTouch(0).phase == TouchPhase.Began 
					|| Input.GetTouch(0).phase == TouchPhase.Moved 
					|| Input.GetTouch(0).phase == TouchPhase.Stationary)
				{
					// The first zone that matches wins, and the side zones are tested before the
					// gated ones.
					if(topLeftArea.Contains(touchPosition))
					{
						buttonPressed = 2;
						animator.SetInteger("localDefesa", buttonPressed);
					}
					else if(topRightArea.Contains(touchPosition))
					{
						buttonPressed = 3;
						animator.SetInteger("localDefesa", buttonPressed);
					}
					else if(topArea.Contains(touchPosition) && currentGameData.alvosDisponiveis > 2)
					{
						buttonPressed = 1;
						animator.SetInteger("localDefesa", buttonPressed);
					}
					else if(bottomLeftArea.Contains(touchPosition) && currentGameData.alvosDisponiveis > 3)
					{
						buttonPressed = 4;
						animator.SetInteger("localDefesa", buttonPressed);
					}
					else if(bottomRightArea.Contains(touchPosition) && currentGameData.alvosDisponiveis > 3)
					{
						buttonPressed = 5;
						animator.SetInteger("localDefesa", buttonPressed);
					}
				}
				else if(Input.GetTouch(0).phase == TouchPhase.Canceled || Input.GetTouch(0).phase == TouchPhase.Ended)
				{
					buttonPressed = -1;
					VoltarPosicaoInicial();
				}
			}
			
			if(!allowKeyboard)
			{
				return;
			}
			
			// The keypad mirrors the zones: 4 and 6 for the sides, 8 for the top, 1 and 3 for the
			// bottom, with the same alvosDisponiveis limits.
			if(Input.GetKeyDown(KeyCode.Keypad4))
			{
				buttonPressed = 2;
				animator.SetInteger("localDefesa", buttonPressed);
				keyPressed = true;
			}
			else if(Input.GetKeyDown(KeyCode.Keypad6))
			{
				buttonPressed = 3;
				animator.SetInteger("localDefesa", buttonPressed);
				keyPressed = true;
			}
			else if(Input.GetKeyDown(KeyCode.Keypad8) && currentGameData.alvosDisponiveis > 2)
			{
				buttonPressed = 1;
				animator.SetInteger("localDefesa", buttonPressed);
				keyPressed = true;
			}
			else if(Input.GetKeyDown(KeyCode.Keypad1) && currentGameData.alvosDisponiveis > 3)
			{
				buttonPressed = 4;
				animator.SetInteger("localDefesa", buttonPressed);
				keyPressed = true;
			}
			else if(Input.GetKeyDown(KeyCode.Keypad3) && currentGameData.alvosDisponiveis > 3)
			{
				buttonPressed = 5;
				animator.SetInteger("localDefesa", buttonPressed);
				keyPressed = true;
			}
			
			// Releasing any of the five keys clears keyPressed so Update can reset the pose.
			if(Input.GetKeyUp(KeyCode.Keypad4))
			{
				keyPressed = false;
				keyUp = true;
			}
			else if(Input.GetKeyUp(KeyCode.Keypad6))
			{
				keyPressed = false;
				keyUp = true;
			}
			else if(Input.GetKeyUp(KeyCode.Keypad8))
			{
				keyPressed = false;
				keyUp = true;
			}
			else if(Input.GetKeyUp(KeyCode.Keypad1))
			{
				keyPressed = false;
				keyUp = true;
			}
			else if(Input.GetKeyUp(KeyCode.Keypad3))
			{
				keyPressed = false;
				keyUp = true;
			}
		}
	}
	
	
	/// <summary>
	/// Puts the Animator back to neutral; it runs from Start and from every touch or key release
	/// path.
	/// </summary>
	private void VoltarPosicaoInicial()
	{
		animator.SetInteger("localDefesa", 0);
		animator.SetBool("fazerDefesa", false);
	}
}
