/*
 * Stores a trail of points as a singly linked list, newest first. dotsPooling is a sentinel whose
 * nextPart chain is the free list that removed parts go back to and new parts come from.
 */
using UnityEngine;

public class Wormdots
{
    public GameObject pointVisual;

    WormPart dotsPooling;
    public WormPart head;
    WormPart tempPart;
    float minPointDistance = 0.6f; // The min distance to add a point in the head.


    public Wormdots()
    {
        dotsPooling = new WormPart();
    }


    public void AddPartToHead(Vector3 pos)
    {
        if (head != null)
        {
            // Squared distances are compared, so a point under 0.6 away, 0.36 squared, is dropped.
            if ((head.position - pos).sqrMagnitude < minPointDistance * minPointDistance)
            {
                return;
            }
        }
        tempPart = GetPathPart();
        tempPart.position = pos;


        if (head == null)
        {
            head = tempPart;
        }
        else
        {
            tempPart.nextPart = head;
            head = tempPart;
        }

    }

    /// <summary>
    /// Frees every part after the given one and keeps the part itself. The recursion frees the tail
    /// first, so A-&gt;B-&gt;C leaves the free list as B-&gt;C. The depth equals the tail length.
    /// </summary>
    public void DeletePart(WormPart delete)
    {
        if (delete != null)
        {
            if (delete.nextPart != null)
            {
                DeletePart(delete.nextPart);
                DeletePathPart(delete.nextPart);
                delete.nextPart = null;

            }
        }
    }



    /// <summary>
    /// Pops the first free part, or creates a new one when the free list is empty.
    /// </summary>
    public WormPart GetPathPart()
    {
        if (dotsPooling.nextPart != null)
        {
            var results = dotsPooling.nextPart;
            if (dotsPooling.nextPart.nextPart != null)
            {
                dotsPooling.nextPart = dotsPooling.nextPart.nextPart;
            }
            else
            {
                dotsPooling.nextPart = null;
            }
            return results;
        }
        else
        {
            return new WormPart();
        }

    }

    /// <summary>
    /// Pushes the part onto the front of the free list.
    /// </summary>
    public void DeletePathPart(WormPart toDelete)
    {
        toDelete.nextPart = dotsPooling.nextPart;
        dotsPooling.nextPart = toDelete;
    }
}
