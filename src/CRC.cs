/*
 * Computes a 32-bit remainder by binary long division over the bits of a byte array and returns it
 * as four bytes. GetCRC builds the dividend with AppendLeastSignificant and aligns the fixed
 * divisor to its top with FillDivisor. It then walks down from the highest bit, sliding the
 * divisor with RightShift and XORing wherever a set bit remains. GetCRCKey keeps the low bits that
 * are left.
 */
using UnityEngine;
using System.Collections;

public class CRC : MonoBehaviour {

    public byte[] GetCRC(byte[] arreglo, bool saving){
        BitArray myBits = new BitArray(arreglo);
        BitArray divisor = GetDivisor ();
        // With 8 input bytes the result has 96 bits: input bits 0..31 land at 32..63, and 64..95
        // stay false. When not saving, input bits 32..63 also fill positions 0..31.
        BitArray bits = AppendLeastSignificant(myBits, divisor.Length, saving);
        BitArray div = FillDivisor (divisor, bits.Length - divisor.Length);
        // n counts the steps since the divisor last moved, so shifting by n brings its top bit
        // level with bit i just before the XOR.
        int n=0;
        for(int i=bits.Length-1;i>=divisor.Length-1;i--){
            if(bits.Get(i)){
                RightShift(div, n);
                n=0;
                bits = bits.Xor(div);
            }
            n++;
        }

        // Once every bit above position 31 has been cleared, the remainder sits in the lowest 32
        // bits.
        BitArray SignatureKey = GetCRCKey (bits, divisor.Length);

        // GetBytes rounds up, so 32 bits gives 4 bytes.
        byte[] key = new byte[GetBytes(SignatureKey.Length)];
        SignatureKey.CopyTo (key, 0);
        return key;
    }

    BitArray GetDivisor(){
        // The divisor has 33 bits with both ends set, which makes the remainder 32 bits wide.
        BitArray myBits = new BitArray (33);
        myBits.Set (0, true);
        myBits.Set (6, true);
        myBits.Set (8, true);
        myBits.Set (9, true);
        myBits.Set (10, true);
        myBits.Set (11, true);
        myBits.Set (13, true);
        myBits.Set (14, true);
        myBits.Set (18, true);
        myBits.Set (19, true);
        myBits.Set (20, true);
        myBits.Set (22, true);
        myBits.Set (23, true);
        myBits.Set (25, true);
        myBits.Set (26, true);
        myBits.Set (27, true);
        myBits.Set (28, true);
        myBits.Set (32, true);
        return myBits;
    }

    int GetBytes(int bits){
        if(bits%8==0){
            return(bits/8);
        } 
        return(bits/8+1);
    }

    BitArray GetCRCKey(BitArray arreglo, int sizeDiv){
        BitArray newArr = new BitArray (sizeDiv - 1);
        for(int i=0;i<sizeDiv-1;i++){
            newArr[i] = arreglo[i]; 
        }
        return newArr;
    }

    /// <summary>
    /// Moves bits toward index 0 in place and clears the top shift positions; GetCRC keeps reusing
    /// the same div across iterations.
    /// </summary>
    void RightShift(BitArray arreglo, int shift){
        if (shift == 0) {
            return;
        }
        for(int i=shift;i<arreglo.Length;i++){
            arreglo[i-shift]=arreglo[i];
        }
        for(int i=arreglo.Length-shift;i<arreglo.Length;i++){
            arreglo[i]=false;
        }
    }

    BitArray FillDivisor(BitArray arreglo, int extraSize){
        BitArray newArr = new BitArray (arreglo.Length + extraSize);
        for(int i=newArr.Length-1;i>=0;i--){
            if(i-extraSize >=0) {
                newArr [i] = arreglo [i - extraSize];
            }else{
                newArr [i] = false;
            }
        }
        return newArr;
    }

    BitArray AppendLeastSignificant(BitArray arreglo, int divlength, bool saving){
        BitArray newArr = new BitArray (arreglo.Length + divlength-1);
        for(int i=(divlength-1);i<=(newArr.Length-divlength);i++){
            newArr[i] = arreglo[i-divlength+1];
        }
        if (!saving) {
            for (int i = arreglo.Length - divlength + 1; i < arreglo.Length; i++) {
                newArr [i - arreglo.Length + divlength - 1] = arreglo [i];
            }
        }
        return newArr;
    }

}
