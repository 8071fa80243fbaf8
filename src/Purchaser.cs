/*
 * Serializable product records (ID, type, price, value) and a component holding an array of them.
 */
using System;
using UnityEngine;

[Serializable]
public class IAPItem
{
	public string productID;
	public PType  productType;	//充钱还是充金币？
	public float price;	//商品价格；
	public int   value;	//商品value；

	public IAPItem(){}
}

// 内购中心；
public class Purchaser: MonoBehaviour
{
	public IAPItem[]	iapItems;			// 内购商品清单，从inspector录入；
}
