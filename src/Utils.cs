/*
 * Shuffles an array in place, swapping each slot with a random slot from itself to the end.
 */
using UnityEngine;
 
public class Utils : MonoBehaviour {
    public static void reshuffle<T> (T[] arr) {
        for (int n=0; n<arr.Length; ++n) {
            T tmp = arr[n];
            int i = Random.Range (n, arr.Length);
            arr [n] = arr [i];
            arr [i] = tmp;
        }
    }
}
