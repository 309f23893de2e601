using System;
using System.Runtime.InteropServices;

namespace Licensing
{
    internal partial class CipherLicenseProvider : System.ComponentModel.LicenseProvider
    {
        private partial class BigNumber
        {
            internal sealed partial class LargeNumberOps
            {
                public static BigNumber ExtendedGcd(BigNumber first, BigNumber second)
                {
                    uint divisorWord, residue;
                    int shift;

                    BigNumber divisor = first;
                    BigNumber dividend = second;

                    BigNumber temp;
                    while (divisor.rGgnd82Ng > 1)
                    {
                        temp = divisor;

                        divisor = dividend % divisor;
                        dividend = temp;
                    }

                    if (divisor == 0) return dividend;

                    divisorWord = divisor.qT2dy1ncI[0];
                    residue = dividend % divisorWord;

                    for (shift = 0; ((residue | divisorWord) & 1) == 0; ++shift)
                    {
                        residue >>= 1;
                        divisorWord >>= 1;
                    }

                    while (residue != 0)
                    {
                        while ((residue & 1) == 0) residue >>= 1;
                        while ((divisorWord & 1) == 0) divisorWord >>= 1;

                        if (residue >= divisorWord) residue = (residue - divisorWord) >> 1;
                        else divisorWord = (divisorWord - residue) >> 1;
                    }

                    return divisorWord << shift;
                }

                public static uint ModInverseWord(BigNumber value, uint modulus)
                {
                    uint remainder, previous, previousCoefficient, coefficient;

                    previous = modulus; remainder = value % modulus;
                    previousCoefficient = 0; coefficient = 1;

                    while (remainder != 0)
                    {
                        if (remainder == 1) return coefficient;

                        previousCoefficient += (previous / remainder) * coefficient;
                        previous = previous % remainder;

                        if (previous == 0) break;

                        if (previous == 1) return modulus - previousCoefficient;

                        coefficient += (remainder / previous) * previousCoefficient;
                        remainder = remainder % previous;
                    }

                    return 0;
                }

                public static BigNumber ModularInverse(BigNumber value, BigNumber modulus)
                {
                    if (modulus.rGgnd82Ng == 1) return ModInverseWord(value, modulus.qT2dy1ncI[0]);

                    BigNumber[] coefficients = { 0, 1 };
                    BigNumber[] quotients = { 0, 0 };
                    BigNumber[] remainders = { 0, 0 };
                    BigNumber[] division;

                    int step = 0;
                    BigNumber dividend = modulus, divisor = value;
                    ModularReducer reducer = new ModularReducer(modulus);

                    while (divisor != 0)
                    {
                        if (step > 1)
                        {
                            BigNumber temp = reducer.tPC24Xkc5(coefficients[0], coefficients[1] * quotients[0]);
                            coefficients[0] = coefficients[1];
                            coefficients[1] = temp;
                        }

                        division = qT2dy1ncI(dividend, divisor);

                        quotients[0] = quotients[1];
                        quotients[1] = division[0];
                        remainders[0] = remainders[1];
                        remainders[1] = division[1];

                        dividend = divisor;
                        divisor = division[1];
                        step++;
                    }

                    if (remainders[0] != 1)
                        throw new ArithmeticException("No modular multiplicative inverse");

                    return reducer.tPC24Xkc5(coefficients[0], coefficients[1] * quotients[0]);
                }
            }
        }

        internal struct NativeFindData
        {
            public IntPtr Handle;
            public int Attributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string FileName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 132)]
            public string AlternateName;
            public uint Flags; [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] Reserved; public int Index; public uint Timestamp;
            public uint Length; public IntPtr Digits; public NativeAliasInfo Current;
            public NativeAliasInfo Previous; public NativeAliasInfo Next; public bool IsFolder;
            public NativeAliasInfo Parent; public NativeAliasInfo Child;
            public int StartOffset; public int EndOffset;
        }
        internal struct NativeShortName
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string Code;
        }
        internal struct NativeAliasInfo
        {
            public IntPtr Id; public NativeShortName First;
            public NativeShortName Second; public int Weight;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
        internal delegate void OperationCompletedEventHandler(object sender, CompletedEventArgs e);
    }
}
