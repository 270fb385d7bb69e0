// The power-ups a player can own and use on a level; NULL is none.
public enum PowerUp {
	NULL,
	Pontos,
	Vida,
	Velocidade
}
