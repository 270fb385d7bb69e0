// The screens of the main menu; NULL is none.
public enum MenuScreen {
	NULL,
	Entrada,
	EscolherNivel,
	CarregarNivel,
	Pontuacao,
	PontuacaoOnline,
	Ajuda,
	Conquistas,
	Definicoes,
	Loja,
	AjudaLoja
}
