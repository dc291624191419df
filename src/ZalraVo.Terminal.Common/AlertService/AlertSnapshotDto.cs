/*
 * Holds an alert's numeric id and its optional last modification time.
 */
using System;

namespace ZalraVo.Terminal.Common.AlertService
{
  public class AlertSnapshotDto
  {
    public long Id { get; set; }
    public DateTime? Modified { get; set; }
  }
}
