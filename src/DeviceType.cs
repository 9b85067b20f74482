/*
 * Four device kinds, numbered 0 to 3 in declaration order.
 */
using UnityEngine;
public enum DeviceType {Phone, Tablet, iPhone, iPad}
