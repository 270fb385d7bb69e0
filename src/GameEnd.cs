// How a level ends: when the lives run out (Vidas, value 0) or at a number of saves (Remates).
public enum GameEnd {
	Vidas,
	Remates
}
