// The store's categories.
public enum StoreItem {
	Vidas,
	Velocidade,
	Pontos,
	Pack
}
