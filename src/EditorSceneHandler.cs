/*
 * Implements IGameScene with empty DoDataExchange, OnEnterScene and OnLeaveScene bodies, so
 * entering or leaving this scene runs no code. It holds inspector references and tile-map and
 * level fields that none of its shown methods read or write.
 */
using UnityEngine;
using System.Collections.Generic;

public class EditorSceneHandler : MonoBehaviour, IGameScene {
	[SerializeField]
	private Camera cam;
	[SerializeField]
	private GameObject curtain;
	[SerializeField]
	private Transform objectRoot;
	[SerializeField]
	private Tile cursorTile;
	[SerializeField]
	private Material[] tileMaterials;

	private Tile[,] tileMap;
	
	public bool isModified;
	
	public int levelIndex;
	public int designMove;
	public int cubeType;
	public string hint;
	
	private int prevDesignMove;
	private int prevCubeType;
	/// <summary>
	/// prevHint starts as an empty string, while hint keeps the default null.
	/// </summary>
	private string prevHint = string.Empty;
	
	private bool isSetEffectTile;
	private Vector3 cameraPos = Vector3.zero;
	
	private List<Tile> targetTiles = new List<Tile>();
	private Tile targetTile;

	public void DoDataExchange() {}

	public void OnEnterScene(object param) {}

	public void OnLeaveScene() {}
}
