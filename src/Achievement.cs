// One row of the achievements screen: its title, description and unlocked or locked icon.
using UnityEngine;

public class Achievement {
	public string titulo;
	public string descricao;
	public Texture texture;
}
