/*
 * Keeps the top and bottom margins of a vertical axis as fractions of a unit span, so 1 minus both
 * is the share left for data. Change moves both margins together by one step, and each call
 * reports whether anything moved. Increase is capped at each limit plus _range. Decrease and
 * SetVerticalShiftToDefault floor the margins at their limits. ChangeLowerLimit moves the bottom
 * limit and recomputes _range, which later Increase calls rely on.
 */
using System;

namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    public class YAxisShift
    {
        public const double _changeStep = 0.01;
        public const double _volumeKoef = 0.14;
        public const double _minPartForData = 0.001;

        public double _upper;
        public double _lower;
        private double _upperLimit;
        private double _lowerLimit;
        double _range;

        public YAxisShift(double upper, double lower)
        {
            _upper = this._upperLimit = upper;
            _lower = this._lowerLimit = lower;
            InitRange();
        }

        private void InitRange()
        {
            // Half of what remains after both limits and the 0.001 data reserve; with limits 0.05
            // and 0.05 this is 0.4495, so the margins can reach at most 0.4995 each and still
            // leave 0.001 of the span for data.
            _range = (1 - _upperLimit - _lowerLimit - _minPartForData) / 2;
        }

        public void ChangeLowerLimit(bool isIncrease)
        {
            if (isIncrease)
            {
                // The bottom limit sits 0.14 above the top limit, and a smaller current bottom
                // margin is raised to the current top margin plus 0.14.
                _lowerLimit = _upperLimit + _volumeKoef;
                if (_lower < _lowerLimit)
                    _lower = _upper + _volumeKoef;
            }
            else
            {
                _lowerLimit = _upperLimit;
                _lower = _upper;
            }
            InitRange();
        }

        public bool Change(bool isIncrease, double maxY, double minY)
        {
            if (!isIncrease)
                return Decrease();

            return Increase(maxY, minY);
        }

        private bool Increase(double maxY, double minY)
        {
            bool isChange = false;
            double tmpUpper = _upper + _changeStep;
            double tmpLower = _lower + _changeStep;
            double newTmpRange = 1 - tmpUpper - tmpLower;
            double oldRange = maxY - minY;

            // Refuses when minY minus the new bottom margin's share of the stretched span would go
            // below zero: for maxY 110, minY 100 and margins 0.05, the bound is 10*0.06/0.88≈0.68,
            // so growth is allowed.
            if (minY < (oldRange * tmpLower) / newTmpRange)
                return false;

            // Caps each margin at its limit plus _range so the data share never drops below the
            // reserve.
            tmpUpper = Math.Min(tmpUpper, _upperLimit + _range);
            tmpLower = Math.Min(tmpLower, _lowerLimit + _range);

            // An exact double comparison, so a margin already at its cap counts as unchanged.
            if (this._upper != tmpUpper)
            {
                _upper = tmpUpper;
                isChange = true;
            }

            if (this._lower != tmpLower)
            {
                _lower = tmpLower;
                isChange = true;
            }
            return isChange;
        }

        internal bool SetVerticalShiftToDefault()
        {
            bool isChanged = false;
            if (_upper != _upperLimit)
            {
                _upper = _upperLimit;
                isChanged = true;
            }

            if (_lower != _lowerLimit)
            {
                _lower = _lowerLimit;
                isChanged = true;
            }
            return isChanged;
        }

        private bool Decrease()
        {
            bool isChanged = false;
            double tmpUpper = _upper - _changeStep;
            double tmpLower = _lower - _changeStep;

            // Floors each margin at its limit, so at the defaults Decrease returns false.
            tmpUpper = Math.Max(tmpUpper, _upperLimit);
            tmpLower = Math.Max(tmpLower, _lowerLimit);

            if (this._upper != tmpUpper)
            {
                _upper = tmpUpper;
                isChanged = true;
            }

            if (this._lower != tmpLower)
            {
                _lower = tmpLower;
                isChanged = true;
            }
            return isChanged;
        }
    }
}
