/*
 * Turns a BigInteger into a short string with four significant digits and a suffix letter for each
 * power of a thousand. For example, 123456 becomes "123.4K" and 1234567 becomes "1.234M". Values
 * below 10000 come back unchanged, and values of 10^33 or more give "ERROR".
 */
using UnityEngine;
using System.Numerics;

public static class NumberConverter {
	
	private static BigInteger thousand = BigInteger.Parse ("1000");
	
	public static string Convert (BigInteger amount) {
		int number = 0;

		// Values below 10000, including all negative values, are returned in full with no suffix.
		if (amount < 10000) {
			return amount.ToString ();
		}

		BigInteger originalAmount = new BigInteger();
		BigInteger decimalAmount = new BigInteger();

		// Each pass removes one group of three digits and counts it in number. On the last pass
		// decimalAmount keeps the three digits just removed. For 1234567, two passes give amount
		// 1, number 2 and decimalAmount 234.
		while (amount >= 1000) {
			originalAmount = amount;
			amount /= thousand;
			number++;
			if (amount < 1000) {
				BigInteger wholeThousands = BigInteger.Multiply (amount, thousand);
				decimalAmount = BigInteger.Subtract (originalAmount, wholeThousands);
			} 
		}

		string firstAmount = amount.ToString ();

		// count is 1, 2 or 3 when amount has three, two or one whole digits, so that the decimal
		// part brings the total to four digits.
		int count = 1;
		if (amount < 100) {
			count++;
		}

		if (amount < 10) {
			count++;
		}

		if (count == 1) {
			if (decimalAmount >= 100) {
				decimalAmount = BigInteger.Divide (decimalAmount, new BigInteger (100));
				firstAmount = firstAmount + "." + decimalAmount.ToString();
			} else {
				firstAmount = firstAmount + ".0";
			}
		} else if (count == 2) {
			if (decimalAmount >= 100) {
				decimalAmount = BigInteger.Divide (decimalAmount, new BigInteger (10));
				firstAmount = firstAmount + "." + decimalAmount.ToString();
			}else if (decimalAmount >= 10) {
				decimalAmount = BigInteger.Divide (decimalAmount, new BigInteger (10));
				firstAmount = firstAmount + ".0" + decimalAmount.ToString();
			} else {
				firstAmount = firstAmount + ".00";
			}
		} else {
			if (decimalAmount >= 100) {
				firstAmount = firstAmount + "." + decimalAmount.ToString();
			}else if (decimalAmount >= 10) {
				firstAmount = firstAmount + ".0" + decimalAmount.ToString();
			} else {
				firstAmount = firstAmount + ".00" + decimalAmount.ToString();
			}
		}

		// number is the count of thousand-groups removed: 1 is K, 2 is M, and on up to 10.
		switch (number) {
		case 1:
			return firstAmount + "K";
		case 2:
			return firstAmount + "M";
		case 3:
			return firstAmount + "B";
		case 4:
			return firstAmount + "T";
		case 5:
			return firstAmount + "AA";
		case 6:
			return firstAmount + "BB";
		case 7:
			return firstAmount + "CC";
		case 8:
			return firstAmount + "DD";
		case 9:
			return firstAmount + "EE";
		case 10:
			return firstAmount + "FF";

		default:
			return "ERROR";
		}
	}
}
