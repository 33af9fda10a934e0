using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class GameFieldCommand
{
    /// <summary>
    /// Pairs one footer command key with its raw string value; parsing the value is left to the
    /// handler that uses it.
    /// </summary>
    public GameFieldCommand(TileCommandKey a_command, string a_value)
    {
        command = a_command;
        value = a_value;
    }

    public TileCommandKey command;
    public string value;
}


/// <summary>
/// The playfield where the player and enemies fight it out. The playfield is made of a two
/// dimensional array that contains <see cref="FieldElement"/>s. 
/// </summary>
public class GameField : MonoBehaviour
{
    /// <summary>
    /// The size of a single field element in the game world.
    /// </summary>
    public int FieldElementSize = 1;

	public string levelTextResource;

    // Set an array of prefabs to create, and save them in
    // a dictionary to get them by character when instantiating the
    // playfield
    public GameObject[] FieldElementPrefabs;
    
    /// <summary>
    /// Debug info for the current level elements.
    /// </summary>
    private string debugOutput = "";

    /// <summary>
    /// Catalog the prefabs in a dictionary.
    /// </summary>
    private void CatalogFieldElements()
    {
        // Create the dictionary
        fieldElementPrefabDict = new Dictionary<string, GameObject>();
        
        // Each prefab is instantiated only to read its tile character and then destroyed; the
        // dictionary keeps the prefab, not the instance. A later prefab with the same character
        // replaces an earlier one.
        for (int i = 0; i < FieldElementPrefabs.Length; i++)
        {
            // Instantiate the prefab
            GameObject feInstance = GameObject.Instantiate(FieldElementPrefabs[i]);
            
            // Get the tile character associated with this prefab
            string tileChar = feInstance.GetComponent<FieldElement>().TileCharacter;
            
            // Add the tilechar->prefab to the dictionary
            fieldElementPrefabDict[tileChar] = FieldElementPrefabs[i];
            
            // Destroy the messing element.
            GameObject.Destroy(feInstance);
        }
    }

    // Once a level is loaded and the field built, we can call Init()
    internal void Init()
    {
        CatalogFieldElements();
        
        // Throws if levelTextResource is null; an empty string skips loading, leaving
        // fieldElements null and the size properties at -1.
        if (levelTextResource.Length > 0)
        {
            LoadLevelFile(levelTextResource);
        }
    }

    /// <summary>
    /// Load the lines of a level, and also load the footer, where commands are kept.
    /// </summary>
    /// <param name="levelResource"></param>
    public void LoadLevelFile(string levelResource)
    {
        // Any previous level is torn down first so its objects are cleaned up and destroyed before
        // the new grid replaces the array.
        if (fieldElements != null)
        {
            int width = GameFieldCols;
            int height = GameFieldRows;

            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    if (fieldElements[x, y] != null)
                    {
                        fieldElements[x, y].CleanUpPreDestruction();
                        GameObject.Destroy(fieldElements[x, y].gameObject);
                        fieldElements[x, y] = null;
                    }
                }
            }

            fieldElements = null;
        }
        
        // Throws a NullReferenceException if the resource is missing or is not a TextAsset.
        string resContent = (Resources.Load(levelResource) as TextAsset).text;

        string footerContent = "FOOTER";
        Dictionary<int, List<GameFieldCommand>> initCommands = new Dictionary<int, List<GameFieldCommand>>();
        // Everything after the first "FOOTER" holds per-tile commands; only the text before it is
        // treated as the grid.
        if (resContent.Contains(footerContent))
        {
            int footerStart = resContent.IndexOf(footerContent);
            string levelContent = resContent.Substring(0, footerStart);
            string footerTextContent = resContent.Substring(footerStart + footerContent.Length);
            resContent = levelContent;
            if (string.IsNullOrEmpty(footerTextContent) == false)
            {
                initCommands = ParseFooter(footerTextContent);
            }

        }

        // Split the level into separate lines.
        string[] gameFieldLines = resContent.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

        // Get the height (rows) from the number of lines loaded ...
        int numRows = gameFieldLines.Length;
        
        // Find the length of the longest line to get the width (cols) ...
        int numCols = 0;
        for (int row = 0; row < numRows; row++)
        {
            int thisRowLen = gameFieldLines[row].Length;
            if (thisRowLen > numCols)
                numCols = thisRowLen;
        }
        
        // Create the array of field elements
        fieldElements = new FieldElement[numCols, numRows];
        
        // Cached copies of the size; they are not reset when fieldElements is cleared above.
        gameFieldRowsFast = numRows;
        gameFieldColsFast = numCols;
        
        // Centres the grid on the parent, e.g. 10 columns of size 1 gives an offset of -5, so
        // columns sit at local x from -5 to 4.
        float colPosOffset = -(numCols * 0.5f) * FieldElementSize;
        float rowPosOffset = -(numRows * 0.5f) * FieldElementSize;

        // Create each row
        for (int row = 0; row < numRows; row++)
        {
            string rowString = gameFieldLines[row];

            // Text lines run top to bottom but rows grow along +z, so the first line becomes the
            // highest row; e.g. with 5 rows, line 0 is row 4.
            int invertedRow = (numRows - 1 - row);

            int lineLen = rowString.Length;
            for (int col = 0; col < lineLen; col++)
            {
                if (col >= numCols)
                    break;
                string tileChar = rowString[col].ToString();
                debugOutput += tileChar;
                 // The footer tile ID counts characters in reading order using the padded width,
                 // e.g. with 8 columns line 2, column 3 is tile 19; it uses the uninverted line
                 // index.
                 int tileIndex = col + (row * numCols);
                // Spaces leave a null hole in the grid; any other character must exist in the
                // prefab dictionary, or the lookup throws.
                if (tileChar != " ")
                {
                    if (initCommands.ContainsKey(tileIndex))
                    {
                        InstantiateFieldElement(fieldElements, tileChar, col, invertedRow, colPosOffset, rowPosOffset, initCommands[tileIndex]);
                    }
                    else
                    {
                        InstantiateFieldElement(fieldElements, tileChar, col, invertedRow, colPosOffset, rowPosOffset);
                    }
                }
            }
        }

        // Borders are linked only after every tile exists, so neighbour lookups see the complete
        // grid.
        for (int row = 0; row < numRows; row++)
        {
            for (int col = 0; col < numCols; col++)
            {
                FieldElement fElm = fieldElements[col, row];
                if (fElm != null)
                {
                    fElm.CreateBorderReferences();
                }
            }
        }
        
        // Resets every floor highlight once the new level is built.
        ShowAllFieldElementsSelected(false);
        
        if (TutorialControl.instance)
        {
            TutorialControl.instance.GeneratePaths();
        }
    }

    private Dictionary<int, List<GameFieldCommand>> ParseFooter(string input)
    {
        var instanceCommands = new Dictionary<int, List<GameFieldCommand>>();

        // Each line is expected as "tileID,KEY:value" or with either separator; lines that do not
        // split into exactly three parts are ignored.
        string[] footerLines = input.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
        
        foreach (string line in footerLines)
        {
            string[] parts = line.Split(new char[] { ',', ':' }, StringSplitOptions.RemoveEmptyEntries);
            
            if (parts.Length == 3)
            {
                // Int32.Parse and Enum.Parse throw on malformed IDs or unknown keys; the key match
                // is case-sensitive.
                int tileID = Int32.Parse(parts[0]);
                // A value that contains ',' or ':' splits into more than three parts, so that line
                // is dropped.
                TileCommandKey commandKey = (TileCommandKey)Enum.Parse((typeof(TileCommandKey)), parts[1]);
                string commandValue = parts[2];

                GameFieldCommand newCommand = new GameFieldCommand(commandKey, commandValue);

                if (instanceCommands.ContainsKey(tileID))
                {
                    instanceCommands[tileID].Add(newCommand);
                }
                else
                {
                    List<GameFieldCommand> newCommandList = new List<GameFieldCommand>();
                    newCommandList.Add(newCommand);
                    instanceCommands.Add(tileID, newCommandList);
                }
            }
        }

        return instanceCommands;
    }

    private void InstantiateFieldElement(FieldElement[,] field, string tileCharacter, 
        int col, int row, float colPosOffset = 0, float rowPosOffset = 0,
        List<GameFieldCommand> initCommands = null)
    {
        // Instantiate a prefab based on the tile character.

        float posx = (col * FieldElementSize) + colPosOffset;
        float posy = 0;
        float posz = (row * FieldElementSize) + rowPosOffset;

        // The indexer throws KeyNotFoundException for an unknown character, so the null branch
        // below only runs when the stored prefab is null.
        GameObject prefab = fieldElementPrefabDict[tileCharacter];
        if (prefab != null)
        {
            // Instantiate the prefab
            GameObject fieldElement = GameObject.Instantiate(prefab);
            // The scale is captured before parenting and restored afterwards, so the parent's
            // transform does not change the tile's scale.
            Vector3 s = fieldElement.transform.localScale;
            fieldElement.transform.parent = gameObject.transform;
            fieldElement.transform.localPosition = new Vector3(posx, posy, posz);
            // Because having a parent screws with the scale of my field elements we have to update it to make it look correct.
            fieldElement.transform.localScale = s;
            
            FieldElement fieldE = fieldElement.GetComponent<FieldElement>();

            // Store a reference to the field element at [col, row]
            field[col, row] = fieldE;
            
            // Init runs before the commands so the element already knows its column and row when
            // it handles them.
            fieldE.Init(col, row);
            if(initCommands != null)
            {
                fieldE.HandleInitCommands(initCommands);
            }
        }
        else
        {
            Debug.LogError("GameField.InstantiateFieldElement(): No prefab for tile character - " + tileCharacter);
        }
    }
    
    /// <summary>
    /// The number of columns of the playing field.
    /// </summary>
    public int GameFieldCols
    {
        get
        {
            // -1 while no level is loaded; loops that use this as a bound run zero times.
            if (fieldElements == null) { return -1; }
            return fieldElements.GetLength(0);
        }
    }

    /// <summary>
    /// The number of rows of the playing field.
    /// </summary>
    public int GameFieldRows
    {
        get
        {
            if (fieldElements == null) { return -1; }
            return fieldElements.GetLength(1);
        }
    }

	/// <summary>
	/// Lazily found and cached; it is cleared in OnDisable so a disabled or reloaded scene does not
	/// keep a stale reference.
	/// </summary>
	public static GameField instance
	{
	    get
	    {
	        if (pInstance == null)
	        {
	            pInstance = FindObjectOfType<GameField>();
	        }

	        return pInstance;
	    }
	}

	private static GameField pInstance;

    private void OnDisable()
    {
        pInstance = null;
    }

    /// <summary>
    /// Calls round complete on all field elements.
    /// </summary>
    public void GameRoundComplete()
    {
        int maxCols = GameFieldCols;
        int maxRows = GameFieldRows;
        for (int y = 0; y < maxRows; y++)
        {
            for (int x = 0; x < maxCols; x++)
            {
                FieldElement fieldElm = fieldElements[x, y];
                if (fieldElm != null)
                {
                    fieldElm.RoundComplete();
                }
            }
        }
    }

    /// <summary>
    /// Shows all element floors highlighted.
    /// </summary>
    public void ShowAllFieldElementsSelected(bool selected)
    {
        var maxCols = GameFieldCols;
        var maxRows = GameFieldRows;
        for(int row = 0; row < maxRows; row++)
        {
            for(int col = 0; col < maxCols; col++)
            {
                FieldElement fe = fieldElements[col, row];
                if (fe != null)
                {
                    fe.ShowFloorSelected(selected);
                }
            }
        }
    }

    /// <summary>
    /// Sets the update selection of the field.
    /// </summary>
    /// <param name="newSelection">New selection.</param>
    public void UpdateSelectionChanged(List<FieldElement> newSelection)
    {
        for (var row = 0; row < GameFieldRows; row++)
        {
            for (var col = 0; col < GameFieldCols; col++)
            {
                FieldElement fe = fieldElements[col, row];
                if (fe != null)
                {
                    if (newSelection.Contains(fe))
                    {
                        fe.ShowFloorSelected(true);
                    }
                    else
                    {
                        fe.ShowFloorSelected(false);
                    }
                }
            }
        }
    }

    public FieldElement FindFieldElementForPlayer()
    {
        // The player may spawn on an empty tile or on one holding only a collectible.
        IsValidFieldElement testDelegate = (fieldElement) =>
        {
            if (fieldElement.allowPlayerSpawn == true)
            {
                FieldElementObject feObj = fieldElement.GetObject();

                if (feObj == null || feObj is Collectible)
                {
                    return true;
                }
            }
            return false;
        };

        return FindFieldElement(testDelegate);
    }

    /// <summary>
    /// First tries tiles that also satisfy roundsSinceDeathHere &gt; 1 and have no pickups; if none
    /// qualify, it falls back to the same rules without those two checks.
    /// </summary>
    public FieldElement FindFieldElementForEnemy(CharacterType enemyType, string preferredTag = "")
    {
        IsValidFieldElement preferredTestDelegate = (fieldElement) =>
        {
            // Tiles that allow player spawns are never used for enemies.
            if (fieldElement.allowEnemySpawn == true  && fieldElement.allowPlayerSpawn == false)
            {
                // A non-empty allow list overrides the deny list; the deny list is used only when
                // the allow list is empty.
                if ((fieldElement.allowedEnemySpawnsOnly.Count > 0 && fieldElement.allowedEnemySpawnsOnly.Contains(enemyType))
                    || (fieldElement.allowedEnemySpawnsOnly.Count == 0 && fieldElement.disallowedEnemySpawns.Contains(enemyType) == false))
                {
                    var feObj = fieldElement.GetObject();
                    if (feObj == null || feObj is Collectible)
                    {
                        if (string.IsNullOrEmpty(preferredTag) || fieldElement.tags.Contains(preferredTag))
                        {
                            if (fieldElement.roundsSinceDeathHere > 1 && fieldElement.pickups.Count == 0)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        };

        IsValidFieldElement nonPreferredTestDelegate = (fieldElement) =>
        {
            if (fieldElement.allowEnemySpawn == true && fieldElement.allowPlayerSpawn == false)
            {
                if ((fieldElement.allowedEnemySpawnsOnly.Count > 0 && fieldElement.allowedEnemySpawnsOnly.Contains(enemyType))
                    || (fieldElement.allowedEnemySpawnsOnly.Count == 0 && fieldElement.disallowedEnemySpawns.Contains(enemyType) == false))
                {
                    var feObj = fieldElement.GetObject();
                    if (feObj == null || feObj is Collectible)
                    {
                        if (string.IsNullOrEmpty(preferredTag) || fieldElement.tags.Contains(preferredTag))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        };

        FieldElement valid = FindFieldElement(preferredTestDelegate);

        if (valid == null)
        {
            valid = FindFieldElement(nonPreferredTestDelegate);
        }

        return valid;
    }

    public FieldElement FindFieldElementWithTag(string tag, bool emptyOnly = false)
    {
        IsValidFieldElement testDelegate = (fieldElement) =>
        {
            for (int i = 0; i < fieldElement.tags.Count; i++)
            {
                // Skips occupied tiles only when emptyOnly is set; the test checks for a
                // character, not for any object.
                if ((emptyOnly == true && fieldElement.GetCharacter() == null) || emptyOnly == false)
                {
                    if (fieldElement.tags[i] == tag)
                    {
                        return true;
                    }
                }
            }

            return false;
        };

        return FindFieldElement(testDelegate);
    }


    /// <summary>
    /// Searches the grid for an empty field element that allows collectible spawns. 
    /// </summary>
    /// <returns>The field element for collectible.</returns>
    public FieldElement FindFieldElementForCollectible()
    {
        IsValidFieldElement testDelegate = (fieldElement) =>
        {
            if (fieldElement.allowCollectibleSpawn == true)
            {
                return true;
            }
            
            return false;
        };

        // Passing true restricts the search to tiles whose object is null before the delegate
        // runs.
        return FindFieldElement(testDelegate, true);
    }

    public FieldElement FindFieldElementForPickup()
    {
        IsValidFieldElement testDelegate = (fieldElement) =>
        {
            // Pickups go only on tiles that already hold a collectible and no pickup.
            if (fieldElement.GetCollectible() == null)
            {
                return false;
            }

            if (fieldElement.pickups.Count > 0)
            {
                return false;
            }

			return true;
		};

        return FindFieldElement(testDelegate);
    }

    public FieldElement FindFieldElementForDismiss(FieldElement originalFE)
    {
        IsValidFieldElement testDelegate = (fieldElement) =>
        {
            if (fieldElement.GetCollectible() == null)
            {
                return false;
            }

            if (fieldElement.pickups.Count > 0)
            {
                return false;
            }

            if (fieldElement == originalFE)
            {
                return false;
            }
            
            // Candidates must be more than 3 world units from the original tile, so the dismissal
            // moves it clearly away.
            if (Vector3.Distance(originalFE.GetLocator().position, fieldElement.GetLocator().position) <= 3f)
            {
                return false;
            }
            
            return true;
        };

        return FindFieldElement(testDelegate);
    }

    /// <summary>
    /// This method returns a random field element from the gamefield that fits the parameters of the passed in delegate.
    /// </summary>
    /// <param name="fieldElementTest">The delegate method the field element must pass.</param>
    /// <param name="findEmptyFieldElement">True if the returned field element must be empty.</param>
    /// <returns>A field element that's previously passed has passed the template method.</returns>
    private FieldElement FindFieldElement(IsValidFieldElement fieldElementTest, bool findEmptyFieldElement = false)
    {
        // Two passes give a uniform random choice without allocating a list: the first counts
        // matches, the second returns the match at a random index. The delegate must return the
        // same result in both passes.
        var maxCols = GameFieldCols;
        var maxRows = GameFieldRows;
        
        int random = 0;
        
        for (int row = 0; row < maxRows; row++) {
            for (int col = 0; col < maxCols; col++)
            {
                FieldElement fieldElement = fieldElements[col, row];
                
                if (fieldElement != null)
                {
                    if (findEmptyFieldElement == false || (findEmptyFieldElement == true && fieldElement.GetObject() == null))
                    {
                        if (fieldElementTest(fieldElement) == true)
                        {
                            random++;
                        }
                    }
                }
            }
        }

        // Range(0, 0) returns 0, but with no matches the second pass never finds one, so the
        // method returns null.
        int randomPos = UnityEngine.Random.Range(0, random);
        int currentRandomPos = -1;
        
        // This loop fully iterates the entire level to calculate the number of items before being we find the random one.
        
        for (int row = 0; row < maxRows; row++) {
            for (int col = 0; col < maxCols; col++)
            {
                FieldElement fieldElement = fieldElements[col, row];
                
                if (fieldElement != null)
                {
                    if (findEmptyFieldElement == false || (findEmptyFieldElement == true && fieldElement.GetObject() == null))
                    {
                        if (fieldElementTest(fieldElement) == true)
                        {
                            currentRandomPos++;
                            if (currentRandomPos == randomPos)
                            {
                                return fieldElement;
                            }
                        }
                    }
                }
            }
        }
        
        return null;
    }

    /// <summary>
    /// Used to test if a field element is valid.
    /// </summary>
    public delegate bool IsValidFieldElement(FieldElement fieldEement);

    /// <summary>
    /// Tests whether a given position is within the context of the field.
    /// </summary>
    /// <returns><c>true</c>, if for element was valid positioned, <c>false</c> otherwise.</returns>
    /// <param name="row">Row.</param>
    /// <param name="col">Col.</param>
    public bool ValidPositionForElement(int row, int col)
    {
        // Arguments are (row, col), the reverse of GetElement's (col, row).
        if ((row < 0) || (row >= GameFieldRows))
            return false;
            
        if ((col < 0) || (col >= GameFieldCols))
            return false;
            
        return true;        
    }

    /// <summary>
    /// Get a radius of Field Elements.
    /// </summary>
    /// <returns>The radius as list.</returns>
    /// <param name="centerElement">Center element.</param>
    /// <param name="radius">Radius.</param>
    /// <param name="testDelegate">Test delegate.</param>
    public List<FieldElement> GetRadiusAsList(FieldElement centerElement, int radius, IsValidFieldElement testDelegate = null)
    {
        var toReturn = new List<FieldElement>();

        int centerCol = centerElement.FieldElementCol;
        int centerRow = centerElement.FieldElementRow;

        if (testDelegate == null)
        {
            testDelegate = (fieldElement) => {
                return true;
            };
        }
        
        // GetElement filters out points of the circle that fall outside the grid.
        var circle = Utilities.CreateFilledPixelCircle(centerCol, centerRow, radius);
        
        for (var i = 0; i < circle.Count; i++)
        {
            var element = GetElement(circle[i].x, circle[i].y);
            if(element && testDelegate(element))
            {
                toReturn.Add (element);     
            }
        }
        
        return toReturn;
    }
    
    /// <summary>
    /// Get a Square area of Field Elements determined by the center element and the number of tiles out from that center tile, so if 1.
    /// It will return a 3 by 3 square teh center in teh middle.
    /// </summary>
    /// <returns></returns>
    /// <param name="centerElement">Center element.</param>
    /// <param name="radius">Radius.</param>
    /// <param name="testDelegate">Test delegate.</param>
    /// 
    public List<FieldElement> GetCustomGridAsList(FieldElement centerElement, int numberOfTiles, IsValidFieldElement testDelegate = null)
    {
        var toReturn = new List<FieldElement>();
        GetCustomGridAsListNonAlloc(toReturn, centerElement, numberOfTiles, testDelegate);
        return toReturn;
    }

    public void GetCustomGridAsListNonAlloc(List<FieldElement> fieldElementList, FieldElement centerElement, int numberOfTiles, IsValidFieldElement testDelegate = null)
    {
        int minCol = centerElement.FieldElementCol;
        int minRow = centerElement.FieldElementRow;
        minCol -= numberOfTiles;
        minRow -= numberOfTiles;

        if (testDelegate == null)
        {
            testDelegate = (fieldElement) => {
                return true;
            };
        }

        // Covers 2n+1 tiles per side, e.g. numberOfTiles 1 around (4,4) covers columns and rows 3
        // to 5.
        int maxCol = minCol + (numberOfTiles * 2) + 1;
        int maxRow = minRow + (numberOfTiles * 2) + 1;
        // Here x walks rows and y walks columns, so the array is indexed [y, x] to stay in [col,
        // row] order.
        for(int x = minRow; x < maxRow; x++)
        {
            for (int y = minCol; y < maxCol; y++)
            {
				if (ValidPositionForElement(x, y) == true && fieldElements[y, x] != null)
				{
					if (testDelegate(fieldElements[y, x]))
					{
						fieldElementList.Add(fieldElements[y, x]);
					}
				}
			}
        }
    }

    // Gives a grid of possible field elements that have pickups on them.
    public List<FieldElement> GetCustomGridAsListForPickups(FieldElement centerElement, int numberOfTiles)
    {
        IsValidFieldElement testDelegate = (fieldElement) =>
        {
            if (fieldElement.GetCollectible() == null)
            {
                return false;
            }

            if (fieldElement.pickups.Count > 0)
            {
                return false;
            }

			return true;
		};

        return GetCustomGridAsList(centerElement, numberOfTiles, testDelegate);
    }

    /// <summary>
    /// Returns the element at the specified column and row.
    /// </summary>
    /// <returns>
    /// <see cref="FieldElement"/>. The element at column, row, or null if there isn't one.
    /// </returns>
    /// <param name="column">Column.</param>
    /// <param name="row">Row.</param>
    public FieldElement GetElement(int col, int row)
    {
        if (ValidPositionForElement(row, col) == false)
            return null;

        return fieldElements[col, row];
    }

    /// <summary>
    /// Works out the position in worldspace for the top left corner of the grid.
    /// </summary>
    /// <returns>The position.</returns>
    public Vector3 TopLeftPosition()
    {
        Vector3 topLeft = Vector3.zero;
        // Columns are subtracted on x and rows on z, with integer division, e.g. 5 rows gives -2.
        topLeft.x -= (this.GameFieldCols / 2);
        topLeft.z -= (this.GameFieldRows / 2);

        return topLeft;
    }

    /// <summary>
    /// Returns a random field element.
    /// </summary>
    /// <returns>A field element chosen at random from the current playfield.</returns>
    public FieldElement GetRandomEmptyFieldElement(IsValidFieldElement testDelegate = null)
    {
        // Random permutations of the column and row indices, so the scan starts at a random place;
        // columns still follow one another within each row, so the order is not fully uniform.
        int[] randomCols = Utilities.RandomIntArray(GameFieldCols);
        int[] randomRows = Utilities.RandomIntArray(GameFieldRows);

        var maxCols = GameFieldCols;
        var maxRows = GameFieldRows;
        for (int row = 0; row < maxRows; row++)
        {
            for (int col = 0; col < maxCols; col++)
            {
                FieldElement fieldElement = fieldElements[randomCols[col], randomRows[row]];
                if (fieldElement != null)
                {
                    if (testDelegate != null)
                    {
                        if (testDelegate(fieldElement) == true)
                        {
                            // Despite the name, a tile qualifies only when it holds a collectible;
                            // the delegate is an extra filter.
                            if (fieldElement.GetCollectible())
                            {
                                return fieldElement;
                            }
                        }
                    }
                    else
                    {
                        if (fieldElement.GetCollectible())
                        {
                            return fieldElement;
                        }
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Hides the exit point field pieces and exit point objects.
    /// </summary>
    public void HideExitPoints()
    {
        // Matches are gathered first and hidden afterwards, so Hide runs outside the grid scan.
        List<FieldElement> temp = new List<FieldElement>();
        int rows = GameFieldRows;
        int cols = GameFieldCols;
        for (int x = 0; x < cols; x++)
        {
            for (int y = 0; y < rows; y++)
            {
                if (fieldElements[x, y] != null)
                {
                    FieldElementObject feObj = fieldElements[x, y].GetObject();

                    if ((feObj != null && feObj is ExitPoint))
                    {
                        temp.Add(fieldElements[x, y]);
                    }
                }
            }
        }

        for (int i = 0; i < temp.Count; i++)
        {
            temp[i].ShowFloorHasItem(false);
            ((ExitPoint)temp[i].GetObject()).Hide();
        }
    }

    /// <summary>
    /// Gets a field element at position.
    /// </summary>
    /// <returns>The field element at.</returns>
    /// <param name="row">Row.</param>
    /// <param name="col">Col.</param>
    public FieldElement GetFieldElementAt(int row, int col)
    {
        if (ValidPositionForElement(row, col) == true)
        {
            return fieldElements[col, row];
        }
        return null;
    }

    public List<FieldElement> GetFieldElementEntireLine(GameFieldArrow.ArrowDirection dir, int startRow, int startCol)
    {
        int rowDir;
        int colDir;

        // DirectionToInt supplies a unit step; a step of (0,0) would keep the loop running
        // forever.
        GameFieldArrow.DirectionToInt(dir, out rowDir, out colDir);
        
        GameField gameField = GameField.instance;
        List<FieldElement> results = new List<FieldElement>();

        var rows = gameField.GameFieldRows;
        var cols = gameField.GameFieldCols;

        int r = startRow;
        int c = startCol;

        // Walks forward from the start tile, then backward from the tile before it, stopping at
        // the grid edge or a hole. The start tile is included once, and the backward half follows
        // the forward half in the list.
        while (r >= 0 && r < rows && c >= 0 && c < cols && gameField.fieldElements[c,r] != null)
        {
            results.Add(gameField.fieldElements[c,r]);
            r += rowDir;
            c += colDir;
        }

        r = startRow - rowDir;
        c = startCol - colDir;
        while (r >= 0 && r < rows && c >= 0 && c < cols  && gameField.fieldElements[c,r] != null)
        {
            results.Add(gameField.fieldElements[c,r]);
            r -= rowDir;
            c -= colDir;
        }

        return results;
    }
    
    /// <summary>
    /// Gets a list of field elements starting at the character and moving in
    /// the direction until we hit the edge of the grid.
    /// </summary>
    /// <returns>The field element line.</returns>
    /// <param name="dir">Dir.</param>
    public List<FieldElement> GetFieldElementLine(GameFieldArrow.ArrowDirection dir, int startRow, int startCol)
    {
        int rowDir;
        int colDir;

        GameFieldArrow.DirectionToInt(dir, out rowDir, out colDir);
        return GetFieldElementLine(rowDir, colDir, startRow, startCol);
    }

    public List<FieldElement> GetFieldElementLine(int rowDirection, int colDirection, int startRow, int startCol)
    {
        // Reads the singleton's grid rather than this instance's.
        GameField gameField = GameField.instance;
        List<FieldElement> results = new List<FieldElement>();

        var rows = gameField.GameFieldRows;
        var cols = gameField.GameFieldCols;

        // The start tile itself is excluded; the walk stops at the edge or the first null tile.
        int r = startRow + rowDirection;
        int c = startCol + colDirection;

        while (r >= 0 && r < rows && c >= 0 && c < cols  && gameField.fieldElements[c,r] != null)
        {
            results.Add(gameField.fieldElements[c,r]);
            r += rowDirection;
            c += colDirection;
        }

        return results;
    }

    public void AddEffectToTilesRadius(FieldElement centerElement, int radius, int duration, PersistentStateControl.PersistentEffectType type)
    {
        List<FieldElement> effectedElements = GameField.instance.GetRadiusAsList(centerElement, radius);
        for (int t = 0; t < effectedElements.Count; t++)
        {
            if (effectedElements[t] != null)
            {
                effectedElements[t].AddPersistentEffectToTile(type, duration);
            }
        }
    }

    /// <summary>
    /// Gets all of the field elements in the array with the target tag.
    /// will return empty tiles
    /// </summary>
    /// <returns>The all field elements with tag.</returns>
    /// <param name="targetTag">Target tag.</param>
    public List<FieldElement> GetAllFieldElementsWithTag(string targetTag, IsValidFieldElement additionalTest = null)
    {
        List<FieldElement> toReturn = new List<FieldElement>();
        for (int row = 0; row < GameFieldRows; row++)
        {
            for (int col = 0; col < GameFieldCols; col++)
            {
                FieldElement fe = fieldElements[col, row];
                if (fe != null && fe.tags != null 
                    && fe.tags.Contains(targetTag) == true
                    && toReturn.Contains(fe) == false)
                {
                    if (additionalTest != null)
                    {
                        if (additionalTest(fe) == true)
                        {
                            toReturn.Add(fe);
                        }
                    }
                    else
                    {
                        toReturn.Add(fe);
                    }
                }
            }
        }
        return toReturn;
    }
    
    /// <summary>
    /// Stuns every tile that holds a collectible.
    /// </summary>
    public void DebugShockPath()
    {
        for (int col = 0; col < GameFieldCols; col++)
        {
            for (int row = 0; row < GameFieldRows; row++)
            {
                if (fieldElements[col, row] != null && fieldElements[col, row].GetObject() is Collectible)                   
                {
                    // Applies a 5-round stun to every tile whose object is a collectible.
                    fieldElements[col, row].AddPersistentEffectToTile(PersistentStateControl.PersistentEffectType.Stun, 5);
                }
            }
        }
    }

    /// <summary>
    /// Scans column by column, so the first match is the exit with the lowest column, then the
    /// lowest row.
    /// </summary>
    public ExitPoint GetFirstExitInLevel()
    {
        for (int col = 0; col < GameFieldCols; col++)
        {
            for (int row = 0; row < GameFieldRows; row++)
            {
                if (fieldElements[col, row] != null && fieldElements[col, row].GetObject() is ExitPoint)
                {
                    return fieldElements[col, row].GetObject() as ExitPoint;
                }
            }
        }
        return null;
    }
    
    /// <summary>
    /// Various cached values to speed up performance in some areas.
    /// </summary>
    [HideInInspector]
    public int gameFieldColsFast;
    [HideInInspector]
    public int gameFieldRowsFast;
    
    private Dictionary<string, GameObject> fieldElementPrefabDict;

    /// <summary>
    /// The field elements of the level, indexed by [col, row].
    /// </summary>
    public FieldElement[,] fieldElements;
}
