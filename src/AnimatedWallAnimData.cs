/*
 * Keeps an editable list of integer grids, one per animation step, sized to the target wall's
 * column and row counts, and plays them on that wall. Cells are read and written through
 * bounds-checked GetValue and SetValue, so out-of-range cells read as 0 and writes to them are
 * dropped. At start, one of two coroutines snaps the wall to the start step. It then repeatedly
 * eases every cell from the previous step's value to the next step's value, wrapping at the end of
 * the list. The timed coroutine waits each step's postAnimDelay; the action-driven one waits for
 * SetReadyToContinue, which a step can send to another instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimatedWallAnimData : MonoBehaviour
{
    /// <summary>
    /// Serializable wrapper for one column's row values. Unity does not serialize int[][] directly,
    /// so the grid is stored as an array of these.
    /// </summary>
    [System.Serializable]
    public class NestedArray
    {
        public int[] animDataRows;

        public NestedArray(int rowSize)
        {
            animDataRows = new int[rowSize];
        }
    }

    /// <summary>
    /// One animation step: the per-cell offset counts in animDataCols, indexed column first, plus
    /// how long the ease into this step lasts and how long to wait after it. sendReadyEventOnStart,
    /// if set, is another instance whose SetReadyToContinue is called when this step begins.
    /// </summary>
    [System.Serializable]
    public class AnimatedData
    {
        public float postAnimDelay = 0;
        public float animTransitionTime = 1;

        public NestedArray[] animDataCols;

        public AnimatedWallAnimData sendReadyEventOnStart;

        /// <summary>
        /// Replaces any existing grid with cols columns of rows zeros each.
        /// </summary>
        public void CreateEmptyData(int cols, int rows)
        {
            animDataCols = new NestedArray[cols];

            for (int i = 0; i < cols; i++)
            {
                animDataCols[i] = new NestedArray(rows);
            }
        }

        public int GetValue(int col, int row)
        {
            // A col or row at or past the stored size yields 0, for example col 8 of an 8-column
            // grid. A grid smaller than the wall therefore reads as zero-filled.
            if (col < animDataCols.Length && row < animDataCols[col].animDataRows.Length)
                return animDataCols[col].animDataRows[row];

            return 0;
        }

        public void SetValue(int value, int col, int row)
        {
            // Writes outside the stored size are ignored without error, matching the range check
            // in GetValue.
            if (col < animDataCols.Length && row < animDataCols[col].animDataRows.Length)
                animDataCols[col].animDataRows[row] = value;
        }
    }

    /// <summary>
    /// Supplies the grid size for every editing and playback loop and receives the resulting
    /// offsets.
    /// </summary>
    public AnimatedWall targetWall;

    /// <summary>
    /// Step applied instantly at start; the animated loop then begins with the step after it,
    /// wrapping to 0 if it was the last.
    /// </summary>
    public int startSequenceIndex = 0;

    /// <summary>
    /// Clipboard step used by PasteFromData; only its cell values are copied.
    /// </summary>
    public AnimatedData copiedData;

    /// <summary>
    /// When true, SetValue writes the cell into every step instead of only the chosen one.
    /// </summary>
    public bool copyDataToAll = false;

    /// <summary>
    /// Read once in Start: true runs RunSequenceFromAction, false runs the timed RunSequence.
    /// </summary>
    [Header("Set to true and sequence will be incremented by call from other data")]
    public bool incrementedByAction = false;

    /// <summary>
    /// Set by SetReadyToContinue and cleared by RunSequenceFromAction as soon as it passes a wait,
    /// so each call releases exactly one wait.
    /// </summary>
    [HideInInspector]
    public bool readyToContinue = false;

    public List<AnimatedData> animationSequence;

    // Use this for initialization
    void Start()
    {
        if (incrementedByAction == true)
        {
            StartCoroutine(RunSequenceFromAction());
        }
        else
        {
            StartCoroutine(RunSequence());
        }
    }

    public void AddNewAnimData()
    {
        // Does nothing without a target wall, since the new grid's size comes from it.
        if (targetWall)
        {
            //Initialize 
            AnimatedData newEntry = new AnimatedData();

            //Populate wit blank values 
            newEntry.CreateEmptyData(targetWall.gridSizeCol, targetWall.gridSizeRow);

            //Add to the list
            animationSequence.Add(newEntry);

            // A new step starts as a copy of the previous step's cells. Its timing keeps the
            // AnimatedData defaults: delay 0 and transition 1.
            if (animationSequence.Count >= 2)
            {
                CopyBetweenData(animationSequence[animationSequence.Count - 2], animationSequence[animationSequence.Count - 1]);
            }
        }
    }

    public void DeleteAnimData(int index)
    {
        animationSequence.RemoveAt(index);
    }

    public int GetValue(int animIndex, int col, int row)
    {
        if (animIndex < animationSequence.Count)
        {
            return animationSequence[animIndex].GetValue(col, row);
        }

        return 0;
    }

    public void SetValue(int value, int animIndex, int col, int row)
    {
        if (animIndex < animationSequence.Count)
        {
            // In broadcast mode animIndex only has to pass the range check; every step then gets
            // the same cell value.
            if (copyDataToAll == true)
            {
                for (int i = 0; i < animationSequence.Count; i++)
                {
                    animationSequence[i].SetValue(value, col, row);
                }
            }
            else
            {
                animationSequence[animIndex].SetValue(value, col, row);
            }
        }
    }

    public void ResetGrid(int index)
    {
        // Loops run over the wall's current grid size, so cells beyond it in a larger stored grid
        // stay unchanged. The same holds for the other whole-grid edits below.
        for (int i = 0; i < targetWall.gridSizeCol; i++)
        {
            for (int j = 0; j < targetWall.gridSizeRow; j++)
            {
                animationSequence[index].SetValue(0, i, j);
            }
        }
    }

    /// <summary>
    /// Adds value to every cell; for example, 1 turns offsets 0 and 2 into 1 and 3.
    /// </summary>
    public void AddValueToGrid(int index, int value)
    {
        for (int i = 0; i < targetWall.gridSizeCol; i++)
        {
            for (int j = 0; j < targetWall.gridSizeRow; j++)
            {
                int currentValue = animationSequence[index].GetValue(i, j);
                currentValue += value;

                animationSequence[index].SetValue(currentValue, i, j);
            }
        }
    }

    /// <summary>
    /// For example, -1 mirrors each offset, so 2 becomes -2.
    /// </summary>
    public void MultiplyGrid(int index, int value)
    {
        for (int i = 0; i < targetWall.gridSizeCol; i++)
        {
            for (int j = 0; j < targetWall.gridSizeRow; j++)
            {
                int currentValue = animationSequence[index].GetValue(i, j);
                currentValue *= value;

                animationSequence[index].SetValue(currentValue, i, j);
            }
        }
    }

    public void FlipIfBinary(int index)
    {
        //Only for grids with binary values / transform grids
        for (int i = 0; i < targetWall.gridSizeCol; i++)
        {
            for (int j = 0; j < targetWall.gridSizeRow; j++)
            {
                int currentValue = animationSequence[index].GetValue(i, j);

                //flips between 0 and 1
                if (currentValue == 0)
                    animationSequence[index].SetValue(1, i, j);
                else if (currentValue == 1)
                    animationSequence[index].SetValue(0, i, j);
            }
        }
    }

    public void PasteFromData(int targetIndex)
    {
        // Does nothing when no clipboard step is set; targetIndex is not range-checked here.
        if (copiedData != null)
            CopyBetweenData(copiedData, animationSequence[targetIndex]);
    }

    /// <summary>
    /// Copies only cell values over the wall's size. The target's timing and sendReadyEventOnStart
    /// are untouched, and source cells outside its own stored size arrive as 0.
    /// </summary>
    public void CopyBetweenData(AnimatedData source, AnimatedData target)
    {
        int cols = targetWall.gridSizeCol;
        int rows = targetWall.gridSizeRow;

        //First apply animation data
        for (int i = 0; i < cols; i++)
        {
            for (int j = 0; j < rows; j++)
            {
                int animDataValue = source.GetValue(i, j);
                target.SetValue(animDataValue, i, j);
            }
        }
    }

    public void OffsetDataHor(int targetIndex)
    {
        AnimatedData target = animationSequence[targetIndex];

        // Here cols and rows hold the wall's row and column counts swapped. The snapshot built
        // below is therefore column-count first, the same shape as the steps.
        int cols = targetWall.gridSizeRow;
        int rows = targetWall.gridSizeCol;
        AnimatedData source = new AnimatedData();
        source.CreateEmptyData(rows, cols);
        // The snapshot makes every read below come from the unshifted values, not from cells
        // already overwritten in this pass.
        CopyBetweenData(target, source);

      
        for (int i = 0; i < rows; i++)
        {
          for (int j = 0; j < cols; j++)
          {
                // Column i takes the snapshot's column i - 1, as mapped by Utilities.IntRepeat
                // against the column count; row j is kept.
                int offsetIndex = Utilities.IntRepeat(i - 1, rows);

                int animDataValue = source.GetValue(offsetIndex, j);
                target.SetValue(animDataValue, i, j);
            }
          
        }

        
    }

    /// <summary>
    /// Overwrites the transition time of every step; SetDelayAll below does the same for
    /// postAnimDelay.
    /// </summary>
    public void SetTimeAll(float time)
    {
        for (int i = 0; i < animationSequence.Count; i++)
        {
            animationSequence[i].animTransitionTime = time;
        }
    }
    public void SetDelayAll(float delay)
    {
        for (int i = 0; i < animationSequence.Count; i++)
        {
            animationSequence[i].postAnimDelay = delay;
        }
    }

    #region mod
    public System.Collections.IEnumerator RunSequenceFromAction()
    {
        int cols = targetWall.gridSizeCol;
        int rows = targetWall.gridSizeRow;

        //First apply animation data
        for (int i = 0; i < cols; i++)
        {
            for (int j = 0; j < rows; j++)
            {
                int animDataValue = animationSequence[startSequenceIndex].GetValue(i, j);
                // OffsetWall takes row then column, so j is passed before i. The wall snaps here
                // without easing.
                targetWall.OffsetWall(j, i, animDataValue);
            }
        }

        // Starting a step notifies its linked instance, so one wall's sequence can advance
        // another's.
        if (animationSequence[startSequenceIndex].sendReadyEventOnStart != null)
            animationSequence[startSequenceIndex].sendReadyEventOnStart.SetReadyToContinue();


        //Wait to start the sequence in the action
        while (!readyToContinue)
            yield return null;

        // Consumes the signal so the next wait needs a fresh SetReadyToContinue.
        readyToContinue = false;
        //Then proceed from next index
        int sequenceIndex = startSequenceIndex + 1;
        //Reset index at end
        if (sequenceIndex >= animationSequence.Count)
            sequenceIndex = 0;

        //Then wait for data to be ready.
        while (gameObject.activeInHierarchy)
        {
            float lerp = 0;
            // Speed is the reciprocal of the transition time, so lerp rises by deltaTime/time per
            // frame. For example, time 2 at 60 fps adds about 0.0083 per frame and reaches 1 after
            // about 120 frames.
            float speed = 1 / animationSequence[sequenceIndex].animTransitionTime;

            // The linked instance is notified as this step begins easing, before this instance
            // waits for its own signal.
            if (animationSequence[sequenceIndex].sendReadyEventOnStart != null)
                animationSequence[sequenceIndex].sendReadyEventOnStart.SetReadyToContinue();

            //Then start lerp
            while (lerp < 1)
            {
                //Increment time
                lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);

                //Then run through grid
                for (int i = 0; i < cols; i++)
                {
                    for (int j = 0; j < rows; j++)
                    {
                        // Each cell eases from the previous step's value to this step's value,
                        // scaled by the wall's offsetUnitSize. For example, previous 0, target 2
                        // and lerp 0.25 give an offset of 0.5 units.
                        int animDataValue = animationSequence[sequenceIndex].GetValue(i, j);

                        //Get last value to get the current actual state
                        int previousAnimDataValue = GetOffsetForPreviousSequence(sequenceIndex, i, j);

                        //Then offset by only movign target amounts
                        targetWall.OffsetWallForLerp(j, i, animDataValue, previousAnimDataValue, lerp);
                    }
                }
                // One grid pass per frame; because of the clamp, the last pass uses lerp exactly
                // 1, so cells land on their target values.
                yield return null;
            }

            //then wait for next call to continue
            while (!readyToContinue)
                yield return null;

            // Consumes the signal before advancing, matching the wait before the loop.
            readyToContinue = false;

            //start over for next step
            sequenceIndex++;

            //Reset index at end
            if (sequenceIndex >= animationSequence.Count)
                sequenceIndex = 0;

            yield return null;
        }
    }

    /// <summary>
    /// Called by other instances through sendReadyEventOnStart; only RunSequenceFromAction waits on
    /// this flag.
    /// </summary>
    public void SetReadyToContinue()
    {
        readyToContinue = true;
    }

#endregion
    /// <summary>
    /// Timed variant of RunSequenceFromAction with the same snapping, linking and easing. Each wait
    /// counts down the step's postAnimDelay by frame time instead of waiting for the ready flag.
    /// </summary>
    public System.Collections.IEnumerator RunSequence()
    {
        int cols = targetWall.gridSizeCol;
        int rows = targetWall.gridSizeRow;

        //First apply animation data
        for (int i = 0; i < cols; i++)
        {
            for (int j = 0; j < rows; j++)
            {
                int animDataValue = animationSequence[startSequenceIndex].GetValue(i, j);
                targetWall.OffsetWall(j, i, animDataValue);
            }
        }

        if (animationSequence[startSequenceIndex].sendReadyEventOnStart != null)
            animationSequence[startSequenceIndex].sendReadyEventOnStart.SetReadyToContinue();

        float timer = animationSequence[startSequenceIndex].postAnimDelay;
        // A delay of 0 or less skips the wait without yielding a frame.
        while (timer > 0)
        {
            timer -= Time.deltaTime;
            yield return null;
        }

        //Then proceed from next index
        int sequenceIndex = startSequenceIndex + 1;
        //Reset index at end
        if (sequenceIndex >= animationSequence.Count)
            sequenceIndex = 0;

        //Then wait for lerp trigger.
        //In this state animationSequence[sequenceIndex] holds the target animation
        while (gameObject.activeInHierarchy)
        {
            float lerp = 0;
            float speed = 1 / animationSequence[sequenceIndex].animTransitionTime;

            if (animationSequence[sequenceIndex].sendReadyEventOnStart != null)
                animationSequence[sequenceIndex].sendReadyEventOnStart.SetReadyToContinue();

            //Then start lerp
            while (lerp < 1)
            {
                //Increment time
                lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);

                //Then run through grid
                for (int i = 0; i < cols; i++)
                {
                    for (int j = 0; j < rows; j++)
                    {
                        int animDataValue = animationSequence[sequenceIndex].GetValue(i, j);

                        //Get last value to get the current actual state
                        int previousAnimDataValue = GetOffsetForPreviousSequence(sequenceIndex, i, j);

                        //Then offset by only movign target amounts
                        targetWall.OffsetWallForLerp(j, i, animDataValue, previousAnimDataValue, lerp);
                    }
                }

                yield return null;
            }
            // The delay belongs to the step just reached and is waited after its ease finishes.
            timer = animationSequence[sequenceIndex].postAnimDelay;
            while (timer > 0)
            {
                timer -= Time.deltaTime;
                yield return null;
            }
            //start over for next step
            sequenceIndex++;

            //Reset index at end
            if (sequenceIndex >= animationSequence.Count)
                sequenceIndex = 0;

            yield return null;
        }
    }

    public int GetOffsetForPreviousSequence(int currentIndex, int col, int row)
    {
        // Wraps backwards: with 3 steps, current 0 reads step 2, so the loop eases from the last
        // step back into the first.
        int previousIndex = currentIndex - 1;
        if (previousIndex < 0)
            previousIndex = animationSequence.Count - 1;

        return animationSequence[previousIndex].GetValue(col, row);
    }

    public void RandomizeGrid(int index)
    {
        int cols = targetWall.gridSizeCol;
        int rows = targetWall.gridSizeRow;

        for (int i = 0; i < cols; i++)
        {
            for (int j = 0; j < rows; j++)
            {
                // Unity's integer Random.Range excludes the upper bound, so cells get -1, 0, 1 or
                // 2.
                int randomOffset = Random.Range(-1, 3);
                animationSequence[index].SetValue(randomOffset, i, j);
            }
        }
    }
}
