/*
 * Throttles progress reports: only steps divisible by the modulo are checked, and a percentage is
 * forwarded only when it rises.
 */
using Vector.MCD.LinkMap.Contract.Interfaces;

namespace Vector.MCD.LinkMap.SymbolsProvider
{
	internal class SmartInformationHandler
	{
		private readonly int mTotalNumber;
		private int mLastPercent = 0;
		private readonly int mModulo;

		private readonly IInformationHandler mInformationHandler;

		public SmartInformationHandler(int totalNumber, int moduloValue, IInformationHandler informationHandler)
		{
			mTotalNumber = totalNumber;
			mModulo = moduloValue;
			mInformationHandler = informationHandler;
		}

		public void OnProgress(int currentIterationStep)
		{
			// moduloValue must be non-zero, since int % 0 throws. Example: total 200, modulo 10
			// and step 30 give 15 percent.
			if (currentIterationStep % mModulo == 0)
			{
				int currentPercent = (int)(100.0 * currentIterationStep / mTotalNumber);
				if (currentPercent > mLastPercent)
				{
					mInformationHandler?.OnProgress(currentPercent);
					mLastPercent = currentPercent;
				}
			}
		}
	}
}
