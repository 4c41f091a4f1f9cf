/*
 * Orders Colliders by their distance from a fixed transform, nearest first, for the non-generic
 * IComparer sorts. Both arguments must be Colliders.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DistanceComparer : IComparer {

    Transform compareTransform;

    public DistanceComparer(Transform compTransform) {
        compareTransform = compTransform;
    }

    public int Compare(object x, object y) {
        Collider first = x as Collider;
        Collider second = y as Collider;

        // Squared distances keep the same order as real distances without a square root.
        float firstDistance = (first.transform.position - compareTransform.position).sqrMagnitude;
        float secondDistance = (second.transform.position - compareTransform.position).sqrMagnitude;

        return firstDistance.CompareTo(secondDistance);
    }
}
