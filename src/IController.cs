/*
 * Contract for turning an executor and an order into a float value.
 */
using UnityEngine;

public interface IController<T,Y> {
    float GetOrder(T executor, Y order);
}
