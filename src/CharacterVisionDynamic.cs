/*
 * Builds and animates a grid-aligned vision overlay for one character, and answers range queries
 * from the same tile sets. BuildVisibleLists turns a fractional distance into a fully visible
 * square of tiles plus a weaker outer ring, then moves tiles hidden behind DestructibleBarrier
 * neighbours into an occluded list. ShowVisibleArea copies reference meshes for these lists into
 * one combined mesh with three submeshes. The range queries rebuild the same shared lists, so each
 * query replaces the sets the last draw used, while the mesh changes only on the next
 * ShowVisibleArea. InitForCharacter must run before activation or any query, since they read
 * characterStateControl, and Awake expects MeshFilter, MeshRenderer and ScrollingUVs on the same
 * object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterVisionDynamic : MonoBehaviour {
	[Serializable]
	public struct MeshBorder {
		public int2 gridDirection;
		public Mesh meshReference;
	}
	[Serializable]
	public struct RangeBonus {
		public CollectibleType collectibleType;
		public float rangeBonus;
	}

	public Vector3 positionOffset = new Vector3(0, 0.2f, 0);
	/// <summary>
	/// Vision radius in tiles: the integer part sets the fully visible square and the fraction sets
	/// the strength of the outer ring, so 2.5 gives a 5 by 5 square plus a half-strength ring.
	/// </summary>
	public float viewDistance = 2.5f;
	/// <summary>
	/// Per-tile mesh copied for every visible, partial and occluded tile; ColorVertAsInterior
	/// treats its vertices 0 to 3 as the tile's corners.
	/// </summary>
	public Mesh meshReference;

	/// <summary>
	/// Set true as soon as activation starts and false as soon as deactivation starts; the running
	/// transitions poll it to stop early.
	/// </summary>
	public bool isActive { get; private set; }

	protected Renderer m_Renderer;

	public MeshBorder[] meshBorders;
	/// <summary>
	/// Used instead of meshBorders while forceKeepActive is set.
	/// </summary>
	public MeshBorder[] meshBordersPartial;

	private Material flashOpaqueMaterial;

	private Gradient colorBorderGradient;
	private Gradient colorTileEdgeGradient;
	private Gradient colorTileInteriorGradient;
	private Color colorOccludedTile;

	private Gradient colorLockedBorderGradient;
	private Gradient colorLockedTileEdgeGradient;
	private Gradient colorLockedTileInteriorGradient;

	private Gradient flashOpaqueGradient;

	/// <summary>
	/// Single mesh rebuilt in place by RebuildMesh; its vertices are relative to the tile the view
	/// is centred on.
	/// </summary>
	private Mesh visiblityMesh;
	/// <summary>
	/// Shared buffers that every builder appends to; vertices, UVs and colors must grow by one
	/// entry per vertex for Unity to accept them together.
	/// </summary>
	private List<Vector3> meshVectors;
	private List<int> meshFaces;
	private List<int> meshBorderFaces;
	private List<int> meshOccludedFaces;
	private List<Vector2> meshUVs;
	private List<Color> meshColors;
	/// <summary>
	/// Count of vertices already appended, added to each reference triangle index so faces point at
	/// their own copy in the shared vertex list.
	/// </summary>
	private int meshFaceOffset;

	/// <summary>
	/// visibleTiles holds the inner square, partiallyVisibleTiles the ring one step further,
	/// allVisibleTiles both before occlusion removal, and occludedTiles what occlusion removed from
	/// either.
	/// </summary>
	protected List<FieldElement> visibleTiles;
	protected List<FieldElement> partiallyVisibleTiles;
	protected List<FieldElement> allVisibleTiles;
	protected List<FieldElement> occludedTiles;

	protected CharacterStateControl characterStateControl;
	/// <summary>
	/// Extra radius from collectibles on the current selection; added to viewDistance for drawing
	/// and queries but never stored into it.
	/// </summary>
	protected float selectionViewBonus;

	public RangeBonus[] rangeBonus;

	/// <summary>
	/// Integer and fractional parts of the last distance passed to BuildVisibleLists.
	/// </summary>
	private int fullyVisibleDistance;
	private float partialVisibilityValue;

	[Header("Turn this on to have a 'hidden' character vision")]
	public bool disableVisuals = false;

	[Header("Use this to lock vision to a particular distance")]
	public bool lockViewDistance = false;
	public float lockedViewDistance = 0.0f;
	
	/// <summary>
	/// While set, Deactivate does nothing, locked gradients and meshBordersPartial are used, and
	/// the overlay draws at sortingOrder -10.
	/// </summary>
	private bool forceKeepActive;

	private ScrollingUVs scrollingUVs;
	private Vector2 scrollingUVSpeed;
	private Vector2 scrollingUVSpeedLocked;
	

	/// <summary>
	/// Creates the lists and a private mesh before any build can run; colors are read first so the
	/// gradients exist for the first ShowVisibleArea.
	/// </summary>
	protected virtual void Awake() {
		SetupColors();

		visibleTiles = new List<FieldElement>();
		partiallyVisibleTiles = new List<FieldElement>();
		allVisibleTiles = new List<FieldElement>();
		occludedTiles = new List<FieldElement>();

		// A copy of the loaded asset, so the flash changes only this instance.
		flashOpaqueMaterial = new Material(Resources.Load<Material>("Prefabs/FX/VisionQuadOpaque"));

		meshVectors = new List<Vector3>();
		meshFaces = new List<int>();
		meshBorderFaces = new List<int>();
		meshOccludedFaces = new List<int>();
		meshUVs = new List<Vector2>();
		meshColors = new List<Color>();

		visiblityMesh = new Mesh();
		GetComponent<MeshFilter>().mesh = visiblityMesh;
		m_Renderer = GetComponent<MeshRenderer>();
		scrollingUVs = GetComponent<ScrollingUVs>();
		scrollingUVSpeed = scrollingUVs.uvAnimationRate;
		// Locked mode scrolls the texture backwards at half speed, so a rate of (0.2, 0) becomes
		// (-0.1, 0).
		scrollingUVSpeedLocked = scrollingUVSpeed * -0.5f;
	}

	private void SetupColors() {
		colorBorderGradient = TTEColors.instance.visionColorBorderGradient;
		colorTileEdgeGradient = TTEColors.instance.visionColorTileEdgeGradient;
		colorTileInteriorGradient = TTEColors.instance.visionColorTileInteriorGradient;
		colorOccludedTile = TTEColors.instance.visionColorOccludedTile;
		colorLockedBorderGradient = TTEColors.instance.visionColorLockedBorderGradient;
		colorLockedTileEdgeGradient = TTEColors.instance.visionColorLockedTileEdgeGradient;
		colorLockedTileInteriorGradient = TTEColors.instance.visionColorLockedTileInteriorGradient;
		flashOpaqueGradient = TTEColors.instance.visionColorOpaqueFlashGradient;
	}

	/// <summary>
	/// Rereads the gradients and, only while active, redraws at viewDistance without the selection
	/// bonus.
	/// </summary>
	public void DebugRebuildColors() {
		SetupColors();

		if (isActive) {
			ShowVisibleArea(characterStateControl.characterFieldElement, viewDistance);
		}
	}

	/// <summary>
	/// Stores the character, subscribes to selection events when it is a player, and sets the
	/// starting view distance.
	/// </summary>
	public void InitForCharacter(CharacterStateControl characterStateControl) {
		this.characterStateControl = characterStateControl;

		if (characterStateControl is PlayerStateControl) {
			PlayerStateControl p = characterStateControl as PlayerStateControl;
			p.selectionControlRef.SelectionStartedEvent += SelectionStarted;
			p.selectionControlRef.SelectionEndedEvent += SelectionEnded;
			p.selectionControlRef.SelectionUpdatedEvent += SelectionUpdated;
		}

		ResetViewDistance();
		characterStateControl.collectiblePickedUpEvents += CollectiblePickedUp;
	}

	#region on / off

	/// <summary>
	/// Starts activation without waiting; a call while already active does nothing.
	/// </summary>
	public void Activate() {
		if (!isActive) {
			StartCoroutine(ActivateWithYield(false));
		}
	}

	/// <summary>
	/// Marks the overlay active, snaps it to the character's tile, builds the mesh with the
	/// selection bonus and shows the renderer before the fade-in. With doYield the caller waits for
	/// ActivateTransition to finish; forceActivate rebuilds and replays the transition even when
	/// already active.
	/// </summary>
	public IEnumerator ActivateWithYield(bool doYield, bool forceActivate = false) {
		if (!isActive || forceActivate) {
			isActive = true;

			transform.position = characterStateControl.characterFieldElement.GetLocator().position + positionOffset;
			ShowVisibleArea(characterStateControl.characterFieldElement, viewDistance + selectionViewBonus);

			m_Renderer.enabled = true;
			
			if (doYield) {
				yield return StartCoroutine(ActivateTransition());
			}
			else {
				StartCoroutine(ActivateTransition());
			}
		}
	}

	/// <summary>
	/// Clears isActive at once so running transitions see it, then hides the overlay after delay
	/// seconds unless reactivated meanwhile.
	/// </summary>
	public void Deactivate(float delay = 0.1f) {
		if (!forceKeepActive) {
			isActive = false;

			StartCoroutine(DeactivateTransition(delay));
		}
	}

	#endregion

	#region adding/resetting view distance

	public void ResetPositionToCharacter() {
		transform.position = characterStateControl.characterFieldElement.GetLocator().position + positionOffset;

		ShowVisibleArea(characterStateControl.characterFieldElement, viewDistance + selectionViewBonus);
	}

	/// <summary>
	/// Base radius is lockedViewDistance when locked, else the weapon range, else 1; this discards
	/// any collectible bonuses already added to viewDistance.
	/// </summary>
	public void ResetViewDistance() {
		if (lockViewDistance) {
			viewDistance = lockedViewDistance;
			return;
		}

		if (characterStateControl.weapon) {
			viewDistance = characterStateControl.weapon.weaponRange;
		}
		else {
			viewDistance = 1;
		}
	}

	/// <summary>
	/// Opens the overlay when a player with a ranged weapon starts selecting; the bonus is cleared
	/// so a previous selection does not carry over.
	/// </summary>
	public void SelectionStarted() {
		selectionViewBonus = 0;

		if (!isActive && characterStateControl is PlayerStateControl && characterStateControl.weapon && characterStateControl.weapon is WeaponRanged) {
			Activate();
		}
	}

	/// <summary>
	/// Closes it again under the same conditions when the selection ends.
	/// </summary>
	public void SelectionEnded(List<FieldElement> selection) {
		selectionViewBonus = 0;

		if (isActive && characterStateControl is PlayerStateControl && characterStateControl.weapon && characterStateControl.weapon is WeaponRanged) {
			Deactivate();
		}
	}

	/// <summary>
	/// Recomputes the bonus from scratch on each update. With more than one selected tile, each
	/// tile's collectible adds every matching rangeBonus entry, so three tiles with two holding a
	/// type worth 0.5 give 1.0, and the view centres on the last selected tile. A selection of one
	/// or none returns the view to the character.
	/// </summary>
	private void SelectionUpdated(List<FieldElement> newSelection) {
		selectionViewBonus = 0;

		if (newSelection.Count > 1) {
			for (int i = 0; i < newSelection.Count; i++) {
				for (int j = 0; j < rangeBonus.Length; j++) {
					Collectible collectibleRef = newSelection[i].GetCollectible();
					if (collectibleRef && rangeBonus[j].collectibleType == collectibleRef.type) {
						selectionViewBonus += rangeBonus[j].rangeBonus;
					}
				}
			}

			SetPositionAndUpdate(newSelection[newSelection.Count - 1]);
		}
		else {
			ResetPositionToCharacter();
		}
	}

	/// <summary>
	/// Raises viewDistance for each rangeBonus entry matching the picked-up type, until
	/// ResetViewDistance or SetCustomViewDistance replaces it; it does not redraw.
	/// </summary>
	public void CollectiblePickedUp(Collectible collectible) {
		for (int i = 0; i < rangeBonus.Length; i++) {
			if (rangeBonus[i].collectibleType == collectible.type) {
				viewDistance += rangeBonus[i].rangeBonus;
			}
		}
	}

	public void SetPositionAndUpdate(FieldElement centerElement) {
		transform.position = centerElement.GetLocator().position + positionOffset;

		ShowVisibleArea(centerElement, viewDistance + selectionViewBonus);
	}

	#endregion

	/// <summary>
	/// Rebuilds the tile lists, then, unless visuals are disabled, clears the buffers and appends
	/// in a fixed order: fully visible tiles, their border pieces, the partial ring, then occluded
	/// tiles. Submesh 0 gets both tile sets, 1 the borders and 2 the occluded tiles. With
	/// disableVisuals the lists are still built but the renderer is hidden.
	/// </summary>
	public virtual void ShowVisibleArea(FieldElement viewPosition, float customViewDistance) {
		BuildVisibleLists(viewPosition, customViewDistance);

		if (!disableVisuals) {
			meshVectors.Clear();
			meshFaces.Clear();
			meshBorderFaces.Clear();
			meshUVs.Clear();
			meshColors.Clear();
			meshOccludedFaces.Clear();
			// Must restart at zero because the vertex list was just emptied.
			meshFaceOffset = 0;

			BuildMeshTiles(viewPosition, false);
			BuildBorderAroundMesh(viewPosition, false);
			BuildMeshTiles(viewPosition, true);
			BuildOccludedTiles(viewPosition);

			RebuildMesh();
		}
		else {
			m_Renderer.enabled = false;
		}
	}

	/// <summary>
	/// Splits the distance at its integer part: 2.5 gives a square reaching 2 tiles out and a ring
	/// at 3 tiles with strength 0.5, while 3.0 gives no ring. The cast truncates, so any distance
	/// below 1 leaves only the centre tile fully visible.
	/// </summary>
	protected void BuildVisibleLists(FieldElement viewPosition, float customViewDistance) {
		visibleTiles.Clear();
		partiallyVisibleTiles.Clear();
		allVisibleTiles.Clear();
		occludedTiles.Clear();

		fullyVisibleDistance = (int)customViewDistance;
		partialVisibilityValue = customViewDistance - fullyVisibleDistance;

		// Runs first because the ring's occlusion check looks up allVisibleTiles, which this fills
		// with the inner square.
		PopulateVisibleFieldElementList(viewPosition, fullyVisibleDistance);

		partiallyVisibleTiles.Clear();

		if (partialVisibilityValue > 0) {
			PopulatePartialFieldElementList(viewPosition, fullyVisibleDistance + 1);
		}
		else {
			partiallyVisibleTiles.Clear();
		}
	}

	/// <summary>
	/// Appends one copy of meshReference per tile in the chosen list, offset by its column and row
	/// distance from the view centre, column on x and row on z. Fully visible tiles sample the
	/// gradients at 0; partial tiles sample at 1 minus the ring strength, so strength 0.25 samples
	/// 0.75.
	/// </summary>
	private void BuildMeshTiles(FieldElement viewPosition, bool usePartialList) {
		List<FieldElement> listToUse = visibleTiles;

		if (usePartialList) {
			listToUse = partiallyVisibleTiles;
		}

		int referenceFieldElementCol = viewPosition.FieldElementCol;
		int referenceFieldElementRow = viewPosition.FieldElementRow;

		for (int i = 0; i < listToUse.Count; i++) {
			int deltaCol = listToUse[i].FieldElementCol - referenceFieldElementCol;
			int deltaRow = listToUse[i].FieldElementRow - referenceFieldElementRow;

			Vector3 tilePosition = new Vector3(deltaCol, 0, deltaRow);

			// vertexes
			for (int j = 0; j < meshReference.vertices.Length; j++) {
				meshVectors.Add(meshReference.vertices[j] + tilePosition);
			}

			// faces
			for (int j = 0; j < meshReference.triangles.Length; j++) {
				meshFaces.Add(meshReference.triangles[j] + meshFaceOffset);
			}

			meshFaceOffset += meshReference.vertices.Length;

			// uvs
			for (int j = 0; j < meshReference.uv.Length; j++) {
				// UVs shift opposite to the tile offset, one unit per tile, so each copy samples a
				// different part of the texture rather than repeating the same one.
				meshUVs.Add(meshReference.uv[j] - new Vector2(tilePosition.x, tilePosition.z));
			}

			// colors
			for (int j = 0; j < meshReference.vertices.Length; j++) {
				float adjustedPartialVisibilityValue = 0;

				if (usePartialList) {
					adjustedPartialVisibilityValue = Mathf.Lerp(1, 0, partialVisibilityValue);
				}

				// Partial tiles test against allVisibleTiles so corners shared with the inner
				// square count as interior; fully visible tiles test only their own list.
				if (ColorVertAsInterior(j, listToUse[i], usePartialList ? allVisibleTiles : visibleTiles)) {
					meshColors.Add(GetInteriorColor(adjustedPartialVisibilityValue));
				}
				else {
					meshColors.Add(GetEdgeColor(adjustedPartialVisibilityValue));
				}
			}
		}
	}

	/// <summary>
	/// Appends occluded tiles with the plain occlusion color and unshifted UVs, into submesh 2
	/// only.
	/// </summary>
	private void BuildOccludedTiles(FieldElement viewPosition) {
		int referenceFieldElementCol = viewPosition.FieldElementCol;
		int referenceFieldElementRow = viewPosition.FieldElementRow;

		for (int i = 0; i < occludedTiles.Count; i++) {
			int deltaCol = occludedTiles[i].FieldElementCol - referenceFieldElementCol;
			int deltaRow = occludedTiles[i].FieldElementRow - referenceFieldElementRow;

			Vector3 tilePosition = new Vector3(deltaCol, 0, deltaRow);

			// vertexes
			for (int j = 0; j < meshReference.vertices.Length; j++) {
				meshVectors.Add(meshReference.vertices[j] + tilePosition);
			}

			// faces
			for (int j = 0; j < meshReference.triangles.Length; j++) {
				meshOccludedFaces.Add(meshReference.triangles[j] + meshFaceOffset);
			}

			meshFaceOffset += meshReference.vertices.Length;

			// uvs
			for (int j = 0; j < meshReference.uv.Length; j++) {
				meshUVs.Add(meshReference.uv[j]);
			}

			// colors
			for (int j = 0; j < meshReference.vertices.Length; j++) {
				meshColors.Add(colorOccludedTile);
			}
		}
	}

	/// <summary>
	/// True when all three tiles touching the given corner of testElement are in testList, giving
	/// that vertex the interior color; one missing neighbour makes it an edge vertex. Indices other
	/// than 0 to 3 always count as interior.
	/// </summary>
	private bool ColorVertAsInterior(int vertIndex, FieldElement testElement, List<FieldElement> testList) {
		if (vertIndex == 0) {
			if (!CheckForTileNextToTile(testElement, testList, new int2(1, 0))) {
				return false;
			}

			if (!CheckForTileNextToTile(testElement, testList, new int2(0, 1))) {
				return false;
			}

			if (!CheckForTileNextToTile(testElement, testList, new int2(1, 1))) {
				return false;
			}
		}
		else if (vertIndex == 1) {
			if (!CheckForTileNextToTile(testElement, testList, new int2(0, 1))) {
				return false;
			}

			if (!CheckForTileNextToTile(testElement, testList, new int2(-1, 0))) {
				return false;
			}

			if (!CheckForTileNextToTile(testElement, testList, new int2(-1, 1))) {
				return false;
			}
		}
		else if (vertIndex == 2) {
			if (!CheckForTileNextToTile(testElement, testList, new int2(0, -1))) {
				return false;
			}

			if (!CheckForTileNextToTile(testElement, testList, new int2(-1, 0))) {
				return false;
			}

			if (!CheckForTileNextToTile(testElement, testList, new int2(-1, -1))) {
				return false;
			}
		}
		else if (vertIndex == 3) {
			if (!CheckForTileNextToTile(testElement, testList, new int2(0, -1))) {
				return false;
			}

			if (!CheckForTileNextToTile(testElement, testList, new int2(1, 0))) {
				return false;
			}

			if (!CheckForTileNextToTile(testElement, testList, new int2(1, -1))) {
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Replaces viewDistance without redrawing; the next draw or query uses it.
	/// </summary>
	public void SetCustomViewDistance(float customViewDistance) {
		viewDistance = customViewDistance;
	}

	/// <summary>
	/// Turns on locked mode, forces a rebuild and waits for the fade-in, then starts FlashOpaque
	/// without waiting for it.
	/// </summary>
	public IEnumerator ForceKeepActiveOnAndYield() {
		forceKeepActive = true;
		m_Renderer.sortingOrder = -10;

		scrollingUVs.uvAnimationRate = scrollingUVSpeedLocked;
		yield return StartCoroutine(ActivateWithYield(true, true));

		StartCoroutine(FlashOpaque());
	}

	/// <summary>
	/// Turning locked mode on activates the overlay or, when already active, redraws it so locked
	/// colors and borders appear; turning it off deactivates and restores normal sorting and scroll
	/// speed.
	/// </summary>
	public void ForceKeepActive(bool doKeepActive) {
		forceKeepActive = doKeepActive;

		if (forceKeepActive) {
			if (!isActive) {
				Activate();
			}
			else {
				ShowVisibleArea(characterStateControl.characterFieldElement, viewDistance + selectionViewBonus);
			}

			m_Renderer.sortingOrder = -10;
			scrollingUVs.uvAnimationRate = scrollingUVSpeedLocked;
		}
		else {
			if (isActive) {
				Deactivate();
			}

			m_Renderer.sortingOrder = 0;
			scrollingUVs.uvAnimationRate = scrollingUVSpeed;
		}
	}

	/// <summary>
	/// Adds a border piece for each direction in which a tile's neighbour is missing from the same
	/// list, outlining the outer edge and any gaps left by occlusion or the field edge.
	/// ShowVisibleArea calls it only for the fully visible list.
	/// </summary>
	private void BuildBorderAroundMesh(FieldElement viewPosition, bool usePartialList) {
		List<FieldElement> listToUse = visibleTiles;

		if (usePartialList) {
			listToUse = partiallyVisibleTiles;
		}

		MeshBorder[] listOfMeshBorders = meshBorders;
		if (usePartialList || forceKeepActive) {
			listOfMeshBorders = meshBordersPartial;
		}

		int referenceFieldElementCol = viewPosition.FieldElementCol;
		int referenceFieldElementRow = viewPosition.FieldElementRow;

		for (int i = 0; i < listToUse.Count; i++) {
			int deltaCol = listToUse[i].FieldElementCol - referenceFieldElementCol;
			int deltaRow = listToUse[i].FieldElementRow - referenceFieldElementRow;

			Vector3 tilePosition = new Vector3(deltaCol, 0, deltaRow);

			for (int j = 0; j < listOfMeshBorders.Length; j++) {
				if (!CheckForTileNextToTile(listToUse[i], listToUse, listOfMeshBorders[j].gridDirection)) {
					// vertexes
					for (int k = 0; k < listOfMeshBorders[j].meshReference.vertices.Length; k++) {
						meshVectors.Add(listOfMeshBorders[j].meshReference.vertices[k] + tilePosition);
					}

					// faces
					for (int k = 0; k < listOfMeshBorders[j].meshReference.triangles.Length; k++) {
						meshBorderFaces.Add(listOfMeshBorders[j].meshReference.triangles[k] + meshFaceOffset);
					}

					meshFaceOffset += listOfMeshBorders[j].meshReference.vertices.Length;

					// uvs
					for (int k = 0; k < listOfMeshBorders[j].meshReference.uv.Length; k++) {
						meshUVs.Add(listOfMeshBorders[j].meshReference.uv[k]);
					}

					// colors
					float adjustedPartialVisibilityValue = 0;

					if (usePartialList) {
						adjustedPartialVisibilityValue = Mathf.Lerp(1, 0, partialVisibilityValue);
					}

					for (int k = 0; k < listOfMeshBorders[j].meshReference.vertices.Length; k++) {
						meshColors.Add(GetBorderColor(adjustedPartialVisibilityValue));
					}
                }
			}
		}
	}

	/// <summary>
	/// True when any of the given directions finds a neighbour in testList; an empty direction list
	/// gives false.
	/// </summary>
	private bool CheckForTileNextToTile(FieldElement testTile, List<FieldElement> testList, List<int2> directionFromTest) {
		for (int i = 0; i < directionFromTest.Count; i++) {
			if (CheckForTileNextToTile(testTile, testList, directionFromTest[i])) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// The int2's y offsets the column and its x offsets the row. A missing element, or one not in
	/// testList, gives false.
	/// </summary>
	private bool CheckForTileNextToTile(FieldElement testTile, List<FieldElement> testList, int2 directionFromTest) {
		FieldElement fieldElementRef = GameField.instance.GetElement(testTile.FieldElementCol + directionFromTest.y, testTile.FieldElementRow + directionFromTest.x);

		if (fieldElementRef && testList.Contains(fieldElementRef)) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Clear comes first so the new, possibly shorter vertex array is not checked against the
	/// previous triangles. The three submeshes hold tiles, borders and occluded tiles, and
	/// RecalculateBounds keeps culling in step with the new extent.
	/// </summary>
	private void RebuildMesh() {
		visiblityMesh.Clear();
		visiblityMesh.subMeshCount = 3;
		visiblityMesh.vertices = meshVectors.ToArray();
		visiblityMesh.SetTriangles(meshFaces, 0);
		visiblityMesh.SetTriangles(meshBorderFaces, 1);
		visiblityMesh.SetTriangles(meshOccludedFaces, 2);
		visiblityMesh.SetUVs(0, meshUVs);
		visiblityMesh.SetColors(meshColors);
		visiblityMesh.RecalculateBounds();
	}

	/// <summary>
	/// Adds each existing element in the square from centre minus numberOfTiles to centre plus
	/// numberOfTiles on both axes, (2n+1) squared cells, so n = 2 scans 25. Cells off the field or
	/// null are skipped, then occlusion is applied.
	/// </summary>
	public void PopulateVisibleFieldElementList(FieldElement centerElement, int numberOfTiles) {
		int startCol = centerElement.FieldElementCol;
		int startRow = centerElement.FieldElementRow;

		startCol -= numberOfTiles;
		startRow -= numberOfTiles;

		int endRow = startRow + numberOfTiles * 2 + 1;
		int endCol = startCol + numberOfTiles * 2 + 1;

		for (int row = startRow; row < endRow; row++) {
			for (int col = startCol; col < endCol; col++) {
				if (GameField.instance.ValidPositionForElement(row, col) && GameField.instance.fieldElements[col, row] != null) {
					visibleTiles.Add(GameField.instance.fieldElements[col, row]);
					allVisibleTiles.Add(GameField.instance.fieldElements[col, row]);
				}
			}
		}

		CheckListForOcclusion(visibleTiles, centerElement);
	}

	/// <summary>
	/// Same square one step larger, but keeps only its outer ring: for n = 3 that is 49 cells minus
	/// the 25 inside, 24 cells.
	/// </summary>
	public void PopulatePartialFieldElementList(FieldElement centerElement, int numberOfTiles) {
		int startCol = centerElement.FieldElementCol;
		int startRow = centerElement.FieldElementRow;

		startCol -= numberOfTiles;
		startRow -= numberOfTiles;

		int endRow = startRow + numberOfTiles * 2 + 1;
		int endCol = startCol + numberOfTiles * 2 + 1;

		for (int row = startRow; row < endRow; row++) {
			for (int col = startCol; col < endCol; col++) {
				if (row == startRow || row == endRow - 1 || col == startCol || col == endCol - 1) {
					if (GameField.instance.ValidPositionForElement(row, col) && GameField.instance.fieldElements[col, row] != null) {
						partiallyVisibleTiles.Add(GameField.instance.fieldElements[col, row]);
						allVisibleTiles.Add(GameField.instance.fieldElements[col, row]);
					}
				}
			}
		}

		CheckListForOcclusion(partiallyVisibleTiles, centerElement);
	}

	/// <summary>
	/// Removes a tile when a neighbour inside the view holds an occluder and the tile lies behind
	/// it as seen from the centre, meaning centre-to-tile and neighbour-to-tile differ by under 44
	/// degrees. With locators one unit apart, centre (0,0,0), barrier (1,0,0) and tile (2,0,0) give
	/// 0 degrees and the tile is removed; tile (1,0,1) gives 45 degrees and stays. The centre tile
	/// is never removed.
	/// </summary>
	private void CheckListForOcclusion(List<FieldElement> elementList, FieldElement centerElement) {
		// Walks backwards so RemoveAt does not skip the next element. Removed tiles stay in
		// allVisibleTiles, so they still count in later occlusion and corner checks.
		for (int i = elementList.Count - 1; i > -1; i--) {
			bool markForDeletion = false;

			for (int j = 0; j < elementList[i].borderElements.Length; j++) {
				if (allVisibleTiles.Contains(elementList[i].borderElements[j])) {
					if (FieldElementHasOccluder(elementList[i].borderElements[j])) {
						Vector3 position1 = elementList[i].borderElements[j].GetLocator().position;
						Vector3 position2 = elementList[i].GetLocator().position;

						Vector3 testVector = position2 - position1;

						Vector3 directionFromCenterElement = position2 - centerElement.GetLocator().position;

						if (elementList[i] != centerElement && Vector3.Angle(directionFromCenterElement, testVector) < 44) {
							markForDeletion = true;
							break;
						}
					}
				}
			}

			if (markForDeletion) {
				occludedTiles.Add(elementList[i]);
				elementList.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Only a DestructibleBarrier on the tile blocks sight, never the character's own model; a null
	/// element blocks nothing.
	/// </summary>
	private bool FieldElementHasOccluder(FieldElement testElement) {
		if (testElement) {
			FieldElementObject foe = testElement.GetObject();

			if (foe && foe != characterStateControl.characterModelRef) {
				if (foe is DestructibleBarrier) {
					return true;
				}
			}
		}

		return false;
	}

	private FieldElement ClosestElementToPosition() {
		int gameFieldRows = GameField.instance.GameFieldRows;
		int gameFieldCols = GameField.instance.GameFieldCols;

		FieldElement closestElementRef = null;
		float closestElementDistance = float.MaxValue;

		for (int row = 0; row < gameFieldRows; row++) {
			for (int col = 0; col < gameFieldCols; col++) {
				FieldElement fieldElementRef = GameField.instance.fieldElements[col, row];

				if (fieldElementRef != null) {
					float testElementDistance = (transform.position - fieldElementRef.GetLocator().position).sqrMagnitude;

					if (testElementDistance < closestElementDistance) {
						closestElementRef = fieldElementRef;
						closestElementDistance = testElementDistance;
					}
				}
			}
		}

		return closestElementRef;
	}

	/// <summary>
	/// With forceToWholeNumber, truncates viewDistance, 2.5 to 2, and also stores that in
	/// fullyVisibleDistance; neither result includes the selection bonus.
	/// </summary>
	public float GetCharacterVisionDistance(bool forceToWholeNumber) {
		if (forceToWholeNumber) {
			return fullyVisibleDistance = (int)viewDistance;
		}

		return viewDistance; 
	}
	
	public virtual bool ObjectInRange(FieldElement targetFieldElement) {
		return ObjectInRange(targetFieldElement, characterStateControl.characterFieldElement);
	}
	
	/// <summary>
	/// Rebuilds the shared lists around fromElement with the selection bonus and looks for the
	/// target among fully and partially visible tiles; occluded tiles never match.
	/// </summary>
	public virtual bool ObjectInRange(FieldElement targetFieldElement, FieldElement fromElement) {
		BuildVisibleLists(fromElement, viewDistance + selectionViewBonus);

		for (int i = 0; i < visibleTiles.Count; i++) {
			if (visibleTiles[i] == targetFieldElement) {
				return true;
			}
		}

		for (int i = 0; i < partiallyVisibleTiles.Count; i++) {
			if (partiallyVisibleTiles[i] == targetFieldElement) {
				return true;
			}
		}

		return false;
	}
	
	public virtual bool AnyHostileInRange() {
		return AnyHostileInRange(characterStateControl.characterFieldElement, viewDistance + selectionViewBonus);
	}

	/// <summary>
	/// True at the first tile in the square or ring whose character IsHostile accepts; occluded
	/// tiles are skipped since occlusion removed them.
	/// </summary>
	public virtual bool AnyHostileInRange(FieldElement fromElement, float customViewDistance) {
		BuildVisibleLists(fromElement, customViewDistance);

		Character characterRef = null;

        for (int i = 0; i < visibleTiles.Count; i++) {
			characterRef = visibleTiles[i].GetCharacter();

			if (characterRef && characterStateControl.IsHostile(characterRef.characterStateControl)) {
				return true;
			}
		}

		for (int i = 0; i < partiallyVisibleTiles.Count; i++) {
			characterRef = partiallyVisibleTiles[i].GetCharacter();

			if (characterRef && characterStateControl.IsHostile(characterRef.characterStateControl)) {
				return true;
            }
        }

        return false;
    }

	public CharacterStateControl ClosestHostileInRange() {
		float distance = 0;
		return ClosestHostileInRange(out distance, characterStateControl.characterFieldElement);
	}

	public CharacterStateControl ClosestHostileInRange(out float distance, FieldElement fromElement) {
		return ClosestHostileInRange(out distance, viewDistance + selectionViewBonus, fromElement);
	}

	/// <summary>
	/// Compares squared distances from fromElement's locator to each hostile's transform, keeping
	/// the smallest and taking one square root at the end. With no hostile it returns null and
	/// distance is the square root of float.MaxValue, about 1.8e19.
	/// </summary>
	public CharacterStateControl ClosestHostileInRange(out float distance, float customViewDistance, FieldElement fromElement) {
		BuildVisibleLists(fromElement, customViewDistance);

		Character closestHostile = null;
		Character characterRef = null;

		float distanceValue = float.MaxValue;

		for (int i = 0; i < visibleTiles.Count; i++) {
			characterRef = visibleTiles[i].GetCharacter();

			if (characterRef && characterStateControl.IsHostile(characterRef.characterStateControl)) {
				float tmp = (characterRef.transform.position - fromElement.GetLocator().position).sqrMagnitude;

				if (tmp < distanceValue) {
					distanceValue = tmp;
					closestHostile = characterRef;
				}
			}
		}

		for (int i = 0; i < partiallyVisibleTiles.Count; i++) {
			characterRef = partiallyVisibleTiles[i].GetCharacter();

			if (characterRef && characterStateControl.IsHostile(characterRef.characterStateControl)) {
				float tmp = (characterRef.transform.position - fromElement.GetLocator().position).sqrMagnitude;

				if (tmp < distanceValue) {
					distanceValue = tmp;
					closestHostile = characterRef;
				}
			}
		}
		
		distance = Mathf.Sqrt(distanceValue);

		if (closestHostile) {
			return closestHostile.characterStateControl;
		}
		else {
			return null;
		}
	}
	
	/// <summary>
	/// Collects characters on fully visible tiles only, leaving out the ring and this character's
	/// own model; with hostileOnly false every other character is included.
	/// </summary>
	public List<CharacterStateControl> AllTargetsInRange(FieldElement fromElement, bool hostileOnly) {
		BuildVisibleLists(fromElement, viewDistance + selectionViewBonus);
		
		List<CharacterStateControl> returnList = new List<CharacterStateControl>();
		
		Character characterRef = null;

		for (int i = 0; i < visibleTiles.Count; i++) {
			characterRef = visibleTiles[i].GetCharacter();
			
			if (characterRef && characterRef != characterStateControl.characterModelRef) {
				if ((hostileOnly && characterStateControl.IsHostile(characterRef.characterStateControl)) || (!hostileOnly)) {
					returnList.Add(characterRef.characterStateControl);
				}
			}
		}
		
		return returnList;
	}

	/// <summary>
	/// Starts one unit above with the activation gradient's first color, waits 0.1 seconds, then
	/// eases onto the character's tile over about 0.4 seconds while the tint runs through the
	/// gradient. It stops where it is if deactivated meanwhile. Reading m_Renderer.materials gives
	/// per-renderer instances, so tinting leaves shared assets unchanged.
	/// </summary>
	protected virtual IEnumerator ActivateTransition() {
		float initialDelay = 0.1f;

		Vector3 startPosition = transform.position + Vector3.up * 1;
		float speed = 2.5f;

		float lerp = 0;

		transform.position = startPosition;

		for (int i = 0; i < m_Renderer.materials.Length; i++) {
			m_Renderer.materials[i].SetColor("_TintColor", TTEColors.instance.visionColorActivateGradient.Evaluate(0));
		}

		while (initialDelay > 0) {
			initialDelay -= Time.deltaTime;

			yield return null;
		}

		while (lerp < 1 && isActive) {
			lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);

			float easedLerp = EaseHelper.GetTweenValue(0, 1, lerp, EaseHelper.EaseType.easeOutCirc);

			// The target is recomputed each frame so the overlay follows a character that moves
			// during the ease.
			transform.position = Vector3.Lerp(startPosition, characterStateControl.characterFieldElement.GetLocator().position + positionOffset, easedLerp);

			for (int i = 0; i < m_Renderer.materials.Length; i++) {
				m_Renderer.materials[i].SetColor("_TintColor", TTEColors.instance.visionColorActivateGradient.Evaluate(lerp));
			}

			yield return null;
		}
	}

	/// <summary>
	/// Waits delay seconds, giving up at once if reactivated, then over about 0.5 seconds runs the
	/// tint back through the activation gradient. endPosition equals the start, so nothing moves,
	/// and the renderer is hidden only if still inactive at the end.
	/// </summary>
	protected virtual IEnumerator DeactivateTransition(float delay) {
		float initialDelay = delay;

		Vector3 startPosition = transform.position;
		Vector3 endPosition = transform.position + Vector3.up * 0;
		float speed = 2f;

		float lerp = 0;

		while (initialDelay > 0) {
			initialDelay -= Time.deltaTime;

			if (isActive) {
				break;
			}

			yield return null;
		}

		while (lerp < 1 && !isActive) {
			lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);

			float easedLerp = EaseHelper.GetTweenValue(0, 1, lerp, EaseHelper.EaseType.easeInCirc);

			transform.position = Vector3.Lerp(startPosition, endPosition, easedLerp);

			for (int i = 0; i < m_Renderer.materials.Length; i++) {
				m_Renderer.materials[i].SetColor("_TintColor", TTEColors.instance.visionColorActivateGradient.Evaluate(1 - lerp));
			}

			yield return null;
		}

		if (!isActive) {
			m_Renderer.enabled = false;
		}
	}

	/// <summary>
	/// The color getters use the locked gradients while forceKeepActive is set; position 0 is fully
	/// visible and higher values mark the weaker ring.
	/// </summary>
	private Color GetBorderColor(float lerpValue) {
		if (forceKeepActive) {
			return colorLockedBorderGradient.Evaluate(lerpValue);
		}

		return colorBorderGradient.Evaluate(lerpValue);
	}

	private Color GetEdgeColor(float lerpValue) {
		if (forceKeepActive) {
			return colorLockedTileEdgeGradient.Evaluate(lerpValue);
		}

		return colorTileEdgeGradient.Evaluate(lerpValue);
	}

	private Color GetInteriorColor(float lerpValue) {
		if (forceKeepActive) {
			return colorLockedTileInteriorGradient.Evaluate(lerpValue);
		}

		return colorTileInteriorGradient.Evaluate(lerpValue);
	}

	/// <summary>
	/// Fades slot 0's tint to transparent over about 0.2 seconds, swaps in the opaque material and
	/// runs flashOpaqueGradient over about 2 seconds, then restores the tile material and fades its
	/// tint back in. The array is reassigned because editing the returned materials array alone
	/// does not change the renderer.
	/// </summary>
	private IEnumerator FlashOpaque() {
		float lerp = 0;
		float speed = 0.5f;

		Material tileMaterial = m_Renderer.materials[0];
		Material[] instancedMaterials = m_Renderer.materials;

		Color baseTileColor = tileMaterial.GetColor("_TintColor");
		Color fadedTileColor = baseTileColor;

		fadedTileColor.a = 0;

		speed = 5f;

		while (lerp < 1) {
			lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);

			m_Renderer.materials[0].SetColor("_TintColor", Color.Lerp(baseTileColor, fadedTileColor, lerp));

			yield return null;
		}

		instancedMaterials[0] = flashOpaqueMaterial;
		m_Renderer.materials = instancedMaterials;

		speed = 0.5f;
		lerp = 0f;
		while (lerp < 1) {
			lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);

			m_Renderer.materials[0].SetColor("_TintColor", flashOpaqueGradient.Evaluate(lerp));

			yield return null;
		}

		instancedMaterials[0] = tileMaterial;
		m_Renderer.materials = instancedMaterials;

		speed = 5f;
		lerp = 0f;
		while (lerp < 1) {
			lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);

			m_Renderer.materials[0].SetColor("_TintColor", Color.Lerp(fadedTileColor, baseTileColor, lerp));

			yield return null;
		}
	}
}
