/*
 * Word-level arithmetic for BigNumber, whose words iukN6pJUwn run lowest first. ShiftRight and
 * MultiplyByWord build new numbers and call RHMNSidmfZ on them, the two multiply-accumulate
 * methods add a product into a caller's word array, and the divisor and inverse methods run
 * Euclid's algorithm, switching to 32-bit words once a value fits in one.
 */
using System;

namespace Licensing {
	internal partial class ActivationLicenseProvider : System.ComponentModel.LicenseProvider {
		internal partial class BigNumber {
			private sealed partial class BigNumberMath {
				public static BigNumber ShiftRight(BigNumber value, Int32 shift) {
					if (shift == 0) return new BigNumber(value);

					// Shift 37 gives wordShift 1 and bitShift 5.
					Int32 wordShift = shift >> 5;
					Int32 bitShift = shift & 0x1f;
					BigNumber result = new BigNumber(SignKind.Positive, value.X9hN57O4R3 - (UInt32)wordShift + 1);

					UInt32 index = (UInt32)(result.iukN6pJUwn.Length - 1);

					if (bitShift == 0) {
						while (index-- > 0) result.iukN6pJUwn[index] = value.iukN6pJUwn[index + wordShift];
					} else {
						UInt32 carry = 0;
						// Runs high to low; each word's low bitShift bits, kept in carry, become
						// the top of the next lower word.
						while (index-- > 0) {
							UInt32 word = value.iukN6pJUwn[index + wordShift];
							result.iukN6pJUwn[index] = word >> bitShift | carry;
							carry = word << (32 - bitShift);
						}
					}
					result.RHMNSidmfZ();
					return result;
				}


				public static BigNumber MultiplyByWord(BigNumber value, UInt32 multiplier) {
					BigNumber result = new BigNumber(SignKind.Positive, value.X9hN57O4R3 + 1);

					UInt32 index = 0;
					UInt64 carry = 0;

					do {
						// Product plus carry fits in 64 bits: 0xFFFFFFFF times 2 stores 0xFFFFFFFE
						// and carries 1 into the extra top word.
						carry += (UInt64)value.iukN6pJUwn[index] * multiplier;
						result.iukN6pJUwn[index] = (UInt32)carry;
						carry >>= 32;
					} while (++index < value.X9hN57O4R3);
					result.iukN6pJUwn[index] = (UInt32)carry;

					result.RHMNSidmfZ();
					return result;
				}

				public static void MultiplyAccumulate(UInt32[] left, UInt32 leftOffset, UInt32 leftLength, UInt32[] right, UInt32 rightOffset, UInt32 rightLength, UInt32[] target, UInt32 targetOffset) {
					// Each left word adds its row one target word higher; jEnd ends right, not
					// target.
					for (UInt32 i = leftOffset, j = targetOffset, k = rightOffset, iEnd = i + leftLength, jEnd = k + rightLength; i < iEnd; i++, j++) {
						if (left[i] == 0) continue;
						UInt64 accumulator = 0;

						UInt32 n = j;
						for (UInt32 m = k; m < jEnd; m++, n++) {
							accumulator += (UInt64)left[i] * right[m] + target[n];
							target[n] = (UInt32)accumulator;
							accumulator >>= 32;
						}

						// The carry is stored, not added: no earlier row reaches this word, so
						// target must be zero there.
						if (accumulator != 0) target[n] = (UInt32)accumulator;
					}
				}

				public static void MultiplyAccumulateRange(UInt32[] left, int leftOffset, int leftLength, UInt32[] right, int rightOffset, int rightLength, UInt32[] target, int targetOffset, int targetLength) {
					UInt32 leftEnd = (UInt32)leftOffset + (UInt32)leftLength;
					UInt32 rightStart = (UInt32)rightOffset;
					UInt32 rightEnd = rightStart + (UInt32)rightLength;
					UInt32 j = (UInt32)targetOffset;
					UInt32 jLimit = j + (UInt32)targetLength;
					// Words from targetOffset + targetLength up are dropped, carries too, keeping
					// only the low part of the sum.
					for (UInt32 i = (UInt32)leftOffset; i < leftEnd; i++, j++) {
						if (left[i] == 0)
							continue;
						UInt64 accumulator = 0;
						UInt32 n = j;
						for (UInt32 m = rightStart; m < rightEnd && n < jLimit; m++, n++) {
							accumulator += (UInt64)left[i] * right[m] + target[n];
							target[n] = (UInt32)accumulator;
							accumulator >>= 32;
						}
						if (accumulator != 0 && n < jLimit) target[n] = (UInt32)accumulator;
					}

				}

				public static BigNumber GreatestCommonDivisor(BigNumber first, BigNumber second) {
					BigNumber current = first, other = second, previous = other;

					// When current reaches zero, previous holds the divisor.
					while (current.X9hN57O4R3 > 1) {
						previous = current;
						current = other % current;
						other = previous;
					}

					if (current == 0) return previous;
					UInt32 low = current.iukN6pJUwn[0], remainder = other % low;
					Int32 shift = 0;

					// With 18 and 12: remainder 6 and low 12 halve to 3 and 6 with shift 1, low
					// becomes 3, the difference 0 ends the loop, and 3 << 1 gives 6.
					while (((remainder | low) & 1) == 0) {
						remainder >>= 1;
						low >>= 1;
						shift++;
					}

					while (remainder != 0) {
						while ((remainder & 1) == 0) remainder >>= 1;
						while ((low & 1) == 0) low >>= 1;
						// Subtraction binds first, so the even difference of two odd words is
						// halved.
						if (remainder >= low) remainder = remainder - low >> 1;
						else low = low - remainder >> 1;
					}
					return low << shift;
				}

				public static UInt32 ModularInverseWord(BigNumber value, UInt32 modulus) {
					// p and q carry coefficients of alternating sign, hence modulus - p. For 3 mod
					// 7, p becomes 2 and a becomes 1, giving 7 - 2 = 5; 0 means no inverse.
					UInt32 a = modulus, b = value % modulus, p = 0, q = 1;
					while (b != 0) {
						if (b == 1) return q;
						p += a / b * q;
						a %= b;
						if (a == 0) return 0;
						if (a == 1) return modulus - p;
						q += b / a * p;
						b %= a;
					}
					return 0;
				}

				public static BigNumber ModularInverse(BigNumber value, BigNumber modulus) {
					if (modulus.X9hN57O4R3 == 1) return ModularInverseWord(value, modulus.iukN6pJUwn[0]);

					BigNumber[] coefficients = { 0, 1 }, quotients = new BigNumber[2], remainders = { 0, 0 };
					Int32 step = 0;

					BigNumber dividend = modulus, divisor = value;
					ModularSolver solver = new ModularSolver(modulus);

					// Coefficient updates lag two divisions behind, so the last one comes after
					// the loop.
					while (divisor != 0) {
						if (step > 1) {
							BigNumber next = solver.tb9Nxxr9AI(coefficients[0], coefficients[1] * quotients[0]);
							coefficients[0] = coefficients[1];
							coefficients[1] = next;
						}

						BigNumber[] division = C8pCIYKhPP(dividend, divisor);

						quotients[0] = quotients[1];
						quotients[1] = division[0];

						remainders[0] = remainders[1];
						remainders[1] = division[1];

						dividend = divisor;
						divisor = division[1];

						step++;
					}

					// remainders[0] is the last nonzero remainder; anything but 1 means no
					// inverse.
					if (remainders[0] != 1) throw new ArithmeticException(ResourceStrings.FeatureSwitches.jkSsom7i9x(34500));
					return solver.tb9Nxxr9AI(coefficients[0], coefficients[1] * quotients[0]);
				}

				public BigNumberMath() {
					global::Bootstrap.InitializationHelper.SLV0fFIsptsZtjvFft17();
				}
			}
		}
	}
}
