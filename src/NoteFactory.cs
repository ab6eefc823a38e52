/*
 * Pools note objects per note kind. CreateNote reuses a pooled instance or instantiates the
 * prefab, and RecycleNote deactivates an instance and hands it back. Each subclass loads its own
 * prefab path and then delegates to this shared logic.
 */
using System;
using UnityEngine;

public class INoteFactory
{
	public ILSimplePoolMgr<MusicGameNote> notePool = new();
	public GameObject notePrefab;

	/// <summary>
	/// Pop is cast to T, so a null result creates a new instance under parent and registers it as
	/// active. A reused instance is reparented, keeping its local transform values, and
	/// reactivated.
	/// </summary>
	public virtual MusicGameNote CreateNote<T>(RectTransform parent) where T : MusicGameNote
	{
        T newNote = notePool.Pop() as T;
        if (newNote == null)
        {
            newNote = UnityEngine.Object.Instantiate(notePrefab, parent, false).GetComponent<T>();
            notePool.AddActiveObj(newNote);
        }
        else
        {
            newNote.transform.SetParent(parent, false);
            newNote.gameObject.SetActive(true);
        }
		
		return newNote;
	}

	public void RecycleNote(MusicGameNote note)
	{
		note.gameObject.SetActive(false);
		notePool.RecycleObj(note);
	}
	
	/// <summary>
	/// Recycles the first active entry again and again until the pool reports a count of zero.
	/// </summary>
	public void ClearPool()
	{
		while (notePool.GetLifeCount() > 0)
		{
			RecycleNote(notePool.GetActiveInfos()[0]);
		}
	}
}

public class TapNoteFactory : INoteFactory
{
	private const string _notePrefabPath = "Prefab/MusicGame/TapNote.prefab";
	
	/// <summary>
	/// Reloads the prefab from its resource path on every call, before the base method needs it.
	/// </summary>
	public override MusicGameNote CreateNote<T>(RectTransform parent)
	{
		notePrefab = GlobalManager.Instance.resourceManager.LoadGameObject(_notePrefabPath);
		return base.CreateNote<T>(parent);
	}
}

public class HoldNoteFactory : INoteFactory
{
	private const string _notePrefabPath = "Prefab/MusicGame/HoldNote.prefab";
	
	public override MusicGameNote CreateNote<T>(RectTransform parent)
	{
		notePrefab = GlobalManager.Instance.resourceManager.LoadGameObject(_notePrefabPath);
		return base.CreateNote<T>(parent);
	}
}

public class ComboNoteFactory : INoteFactory
{
	private const string _notePrefabPath = "Prefab/MusicGame/ComboNote.prefab";
	
	public override MusicGameNote CreateNote<T>(RectTransform parent)
	{
		notePrefab = GlobalManager.Instance.resourceManager.LoadGameObject(_notePrefabPath);
		return base.CreateNote<T>(parent);
	}
}
