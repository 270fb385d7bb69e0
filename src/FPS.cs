/*
 * Update counts frames per scaled second, or every duration seconds estimates FPS from the current
 * frame time, and OnGUI draws that value in the bottom-right corner of a ScreenScale-transformed
 * GUI space.
 */
using UnityEngine;

public class FPS : MonoBehaviour {
	ScreenScale screenScale;
	float fps;
	float fpsCount;
	float sec;
	
	private enum option {PerDuration, PerSecond}
	private option PerSecond = 	FPS.option.PerSecond;
	
	private float duration = 0.1f;
	private float lastTime;
	public Color fpsColor = Color.white;
	
	public static bool showFps = true;
	void Awake(){
		screenScale = FindObjectOfType(typeof(ScreenScale)) as ScreenScale ;
	}
	void Update(){
		
		if(!showFps) return;
		
		if(PerSecond == option.PerSecond){
			sec += Time.deltaTime;
			if(sec >= 1f * Time.timeScale){
				sec = 0;
				fps = fpsCount;
				fpsCount = 0;
			}
			fpsCount ++;
		}else{
			if(lastTime >= duration){
				fpsCount = 0;
				sec = 0;
				// Estimates FPS by counting how many copies of this frame's deltaTime fit in one
				// second; for example, 0.02 gives 50.
				while(sec < 1f * Time.timeScale){
					sec += Time.deltaTime;
					fpsCount ++;	
				}
				fps = fpsCount;
				lastTime = 0;
			}else{
				lastTime += Time.deltaTime;
			}
		}
	}
	void OnGUI(){
		if(!showFps) return;
		
		Matrix4x4 originalMatrix = GUI.matrix;
        GUI.matrix = Matrix4x4.TRS(screenScale.position, Quaternion.identity, screenScale.scaleVector);
		float width = screenScale.width - 50;
		float height = screenScale.height - 30;
		GUIStyle style1 = new GUIStyle();
		style1.normal.textColor = fpsColor;
		GUI.Label(new Rect(width, height, 50, 30), "fps: " + fps, style1);
		// Restoring the saved matrix keeps later GUI drawing unscaled.
		GUI.matrix = originalMatrix;
	}
}
