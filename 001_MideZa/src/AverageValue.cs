/*
 * Keeps a moving average over the last N samples (10 by default) with a ring buffer and a running
 * sum, so each new sample costs constant time.
 */
using System;
using System.ComponentModel; // BackgroundWorker를 초기화하기 위해 필요합니다. 
using System.IO.Ports;
using System.Net; // DNS, IPAddress 를 위해 필요합니다.
using System.Net.Sockets; // TcpClient 와 NetworkInfo 를 위해 필요합니다.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;


namespace MideZa
{
    class AverageValue
    {
        double[] fData; // 전체 데이터 배열    
        int nCount; // 배열의 갯수    
        int nRing = 0; // 배열의 인덱스    
        double fSum = 0.0; // 배열의 합

        bool bRingFilled = false;

        public AverageValue()
        {
            SetCount(10);
        }

        public AverageValue(int count)
        {
            SetCount(count);
        }

        void SetCount(int count)
        {
            bRingFilled = false;
            nRing = 0;
            nCount = count;
            fSum = 0.0;
            fData = new double[nCount];
        }

      
        public Double CalcData(Double data)
        {
            // A window under 2 has nothing to average, so the sample passes through unchanged.
            if (nCount < 2)
                return data;

            if (bRingFilled)
            {
                // Subtracting the sample about to be overwritten keeps fSum equal to the total of
                // the current window.
                fSum -= fData[nRing];
                fData[nRing] = data;
                fSum += data;
                nRing++;
                nRing %= nCount;
                return fSum / nCount;
            }
            else
            {
                fSum += data;
                fData[nRing] = data;               
                nRing++;
                nRing %= nCount;

                if (nRing == 0)
                {
                    bRingFilled = true;
                    return fSum / nCount;
                }
                else
                {
                    // Before the ring wraps, the divisor is the number of samples seen so far.
                    // With N = 3, inputs 3, 6 and 9 return 3, 4.5 and 6. A fourth input of 12
                    // replaces the 3 and returns 27 / 3 = 9.
                    return fSum / nRing;
                }
            }                                   
        }
    }
}
