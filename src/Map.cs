/*
 * Owns the list of board cells and answers queries about them: picking a random free cell,
 * counting free cells, checking for matching minions, resizing contents and toggling highlights. A
 * cell is free for spawning only when its IsEmpty flag and IsReallyEmpty both agree, while the
 * count method checks the flag alone. Start applies the level-0 grid layout through MapSettings.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Map : SingletonBehaviour<Map>
{
	public GridLayoutGroup grid;
	public List<Cell> Cells;

	// Grid values
	public List<Vector2> CellSize;
	public List<Vector2> Spacing;
	public List<int> PaddingLeft;
	public List<int> PaddingTop;

	public GameObject CellPrefab;
	public Sprite NormalCellSprite;
	public Sprite GlowingCellSprite;

	private void Start()
	{
		// MapSettings.Awake must have chosen its device settings before this; Unity runs every
		// Awake before any Start.
		MapSettings.Instance.ApplyMapSettings(0);
	}

	public Transform GetRndFreeCellTransform()
	{
		List<Transform> freeCells = new List<Transform>();
		
		for (int i = 0; i < Cells.Count; i++)
		{
			if (Cells[i].IsEmpty && Cells[i].IsReallyEmpty())
			{
				freeCells.Add(Cells[i].transform);
			}
		}

		if (freeCells.Count > 0)
		{
			// Shuffling and taking the first element gives a random pick; null is returned when no
			// cell qualifies, which SpawnCrate rules out by calling IsFreeCellAvailable first.
			freeCells.Shuffle();
			return freeCells[0];
		}

		return null;
	}

	public int GetFreeCellsCount()
	{
		int count = 0;

		for (int i = 0; i < Cells.Count; i++)
		{
			if (Cells[i].IsEmpty)
			{
				count++;
			}
		}

		return count;
	}

	public bool HaveTheSameMinionsOnMap()
	{
		// FindObjectsOfType scans the scene for active minions, and the pair loop stops at the
		// first two with equal Index.
		Minion[] minions = FindObjectsOfType<Minion>();

		for (int i = 0; i < minions.Length; i++)
		{
			for (int j = 0; j < minions.Length; j++)
			{
				if (i == j) continue;
				if (minions[i].Index == minions[j].Index)
				{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Counts each minion that shares its index with another once, so three equal minions give 3.
	/// </summary>
	public bool HaveThreeOrLessTheSameMinionsOnMap()
	{
		Minion[] minions = FindObjectsOfType<Minion>();
		int theSameIndexesCount = 0;

		for (int i = 0; i < minions.Length; i++)
		{
			for (int j = 0; j < minions.Length; j++)
			{
				if (i == j) continue;
				if (minions[i].Index == minions[j].Index)
				{
					theSameIndexesCount++;
					break;
				}
			}
		}

		// For example, two separate matching pairs count 4 and give false.
		return (theSameIndexesCount <= 3);
	}

	public bool IsFreeCellAvailable()
	{
		for (int i = 0; i < Cells.Count; i++)
		{
			if (Cells[i].IsEmpty && Cells[i].IsReallyEmpty())
			{
				return true;
			}
		}
		return false;
	}

	public void OnLevelUp(int level)
	{
    }

	void DecreaseMinionsAndCratesSizes()
	{
		for (int i = 0; i < Cells.Count; i++)
		{
			// Only the first child of each cell is resized, treated as a crate or else as a
			// minion.
			if (Cells[i].transform.childCount > 0)
			{
				Crate crate = Cells[i].transform.GetChild(0).GetComponent<Crate>();

				if (crate != null)
				{
					crate.transform.localScale = new Vector3	(MapSettings.Instance.GetCrateScale(LevelSystem.Instance.CurrentLevel),
																MapSettings.Instance.GetCrateScale(LevelSystem.Instance.CurrentLevel), 1.0f);
				}
			    else
				{
					Minion minion= Cells[i].transform.GetChild(0).GetComponent<Minion>();
					if (minion != null)
					{
						minion.transform.localScale = new Vector3	(MapSettings.Instance.GetMinionScale(LevelSystem.Instance.CurrentLevel),
																			MapSettings.Instance.GetMinionScale(LevelSystem.Instance.CurrentLevel), 1.0f);
					}
				}
			}
		}
	}

	public void HighlightSelectedCells(Cell minionCell, int index)
	{
		for (int i = 0; i < Cells.Count; i++)
		{
			if (Cells[i].Item == null || Cells[i].IsEmpty)
				continue;

			// Highlights other cells holding a minion of the same index, skipping the source cell
			// and cells whose item is not a minion.
			if (Cells[i].MinionIndex == index && Cells[i] != minionCell)
			{
				if (Cells[i].Item.GetComponent<Minion>() != null)
				{
					Cells[i].DisplaySelected();
				}
			}
		}
	}

	public void HideAllHighlightedCells()
	{
		for (int i = 0; i < Cells.Count; i++)
		{
			Cells[i].HideSelected();
		}
	}

	public void SetSiblIndexToAllCells()
	{
		for (int i = 0; i < Cells.Count; i++)
		{
			Cells[i].SetSiblIndex();
		}
	}
}
