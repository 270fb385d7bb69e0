// The stages of a level, from loading through play and pause to the results and the way back.
public enum GameState {
	LoadingLevel,
	ReadyToPlay,
	Playing,
	Paused,
	FinishAnimation,
	Finished,
	LoadingMenu
}
