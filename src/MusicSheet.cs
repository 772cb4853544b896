/*
 * Keeps notes ordered by time and plays them one at a time, wrapping to the first after the last.
 * OrderPreview rebuilds the sorted list shown in the inspector on every validation. PlayNext
 * builds its own sorted copy the first time it finds that copy empty, then steps a shared index
 * through it.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class MusicSheet : MonoBehaviour
{
    [Serializable]
    public class Note
    {
        public AudioSource audio;
        public float time;
        public float pitch = 1;

        /// <summary>
        /// Two notes are equal when they share the same AudioSource, whatever their time or pitch;
        /// GetHashCode hashes that same field so the two stay consistent.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;

            if (object.ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != typeof(Note)) return false;

            Note otherNote = (Note)obj;

            return this.audio == otherNote.audio;
        }

        public override int GetHashCode()
        {
            return (this.audio != null ? this.audio.GetHashCode() : 0);
        }
    }

    [SerializeField] public List<Note> editList;
    private int actualIndex = 0;

    [SerializeField] public List<Note> preview = new List<Note>();
    List<Note> _previewRun = new List<Note>();

    public void OnValidate()
    {
        OrderPreview();
    }

    public void OrderPreview()
    {
        preview.Clear();
        preview.AddRange(editList);
        preview.Sort(new CompareNote());
    }

    public void OrderPreviewRun()
    {
        _previewRun.Clear();
        _previewRun.AddRange(editList);
        _previewRun.Sort(new CompareNote());
    }



    public void PlayNext()
    {
        if(_previewRun.Count == 0)
        {
            OrderPreviewRun();
        }

        if (actualIndex >= _previewRun.Count)
        {
            actualIndex = 0;
        }        

        Note note = _previewRun[actualIndex];
        if (note != null)
        {
            note.audio.pitch = note.pitch;
            note.audio.Play();
        }

        actualIndex++;
    }

    public class CompareNote : IComparer<Note>
    {
        /// <summary>
        /// Sorts by ascending time; equal times return 0, and List.Sort is unstable, so their
        /// relative order is not guaranteed.
        /// </summary>
        public int Compare(Note x, Note y)
        {
            int r = 0;

            float distance = x.time - y.time;

            if(distance > 0)
            {
                r = 1;
            }
            else if(distance < 0)
            {
                r = -1;
            }

            return r;
        }
    }
}
