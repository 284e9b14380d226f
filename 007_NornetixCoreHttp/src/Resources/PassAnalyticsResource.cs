/*
 * Reads group analytics for a tenant: basic info, individual reports, daily-goal and Symera
 * reports, chart data by date and by resident, and the lists of available report types. Every
 * method interpolates the tenant and numeric group id into the path and writes its options into
 * the query string by hand. It then returns the Data of the deserialized response. The overloads
 * that take a TimePeriod call the v2 paths and send the period as its integer value, while the
 * older overloads send only the day offset. The class holds nothing but the client, so the calls
 * do not depend on each other.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.Data.ActivityStatistics;
using Nornetix.Core.Data.PassStatistics;
using Nornetix.Core.HttpServices.Tools;
using RestSharp.Portable;

namespace Nornetix.Core.Http.Resources;

public class PassAnalyticsResource : IPassAnalyticsResource
{
	private readonly IClient client;

	public PassAnalyticsResource(IClient client)
	{
		this.client = client;
	}

	public async Task<GroupBasicInfo> GetBasicInfo(string tenant, int groupId, CancellationToken ct)
	{
		var request = new RestRequest($"{tenant}/api/passanalytics/{groupId}");

		return (await client.ExecuteRequestToProtectedUrl<GroupBasicInfo>(request, ct)).Data;
	}

	public async Task<IndividualReports> GetIndividualReports(string tenant, int groupId, CancellationToken ct)
	{
		var request = new RestRequest($"{tenant}/api/passanalytics/{groupId}/individual_reports");

		return (await client.ExecuteRequestToProtectedUrl<IndividualReports>(request, ct)).Data;
	}

	public async Task<SymeraReport> GetSymeraReport(string tenant, int groupId, int dayOffset, CancellationToken ct)
	{
		var request = new RestRequest($"{tenant}/api/passanalytics/{groupId}/symera?dayOffset={dayOffset}");

		return (await client.ExecuteRequestToProtectedUrl<SymeraReport>(request, ct)).Data;
	}

	public async Task<DailyReadingReport> GetDailyReadingReport(string tenant, int groupId, int dayOffset, CancellationToken ct)
	{
		var request = new RestRequest($"{tenant}/api/passanalytics/{groupId}/daily_goals?dayOffset={dayOffset}");

		return (await client.ExecuteRequestToProtectedUrl<DailyReadingReport>(request, ct)).Data;
	}

	/// <summary>
	/// This is the same report as the three-argument overload but on the v2 path. The cast sends
	/// the enum's numeric value, so a period whose underlying value is 2 becomes period=2.
	/// </summary>
	public async Task<SymeraReport> GetSymeraReport(string tenant, int groupId, int dayOffset, TimePeriod period, CancellationToken ct)
	{
		var request = new RestRequest($"{tenant}/api/passanalytics/{groupId}/v2/symera?dayOffset={dayOffset}&period={(int)period}");

		return (await client.ExecuteRequestToProtectedUrl<SymeraReport>(request, ct)).Data;
	}

	public async Task<DailyReadingReport> GetDailyReadingReport(string tenant, int groupId, int dayOffset, TimePeriod period, CancellationToken ct)
	{
		var request = new RestRequest($"{tenant}/api/passanalytics/{groupId}/v2/daily_goals?dayOffset={dayOffset}&period={(int)period}");

		return (await client.ExecuteRequestToProtectedUrl<DailyReadingReport>(request, ct)).Data;
	}

	public async Task<DailyReadingChartData> GetDailyReadingCharts(string tenant, int groupId, DateTime from, DateTime to, CancellationToken ct)
	{
		// The "s" format writes each bound as year-month-day, a T, then hour:minute:second. It has
		// no fractional seconds and no offset or Kind marker, and the values are not escaped
		// before going into the query.
		var request = new RestRequest($"{tenant}/api/passanalytics/{groupId}/daily_goals/charts?from={from:s}&to={to:s}");

		return (await client.ExecuteRequestToProtectedUrl<DailyReadingChartData>(request, ct)).Data;
	}

	public async Task<DailyActivityReportType[]> GetActivityByDateReportTypes(string tenant, int groupId, CancellationToken ct)
	{
		var request = new RestRequest($"{tenant}/api/passanalytics/{groupId}/activity_by_date/activities");

		return (await client.ExecuteRequestToProtectedUrl<DailyActivityReportType[]>(request, ct)).Data;
	}

	public async Task<GraphPeriodData> GetDailyActivityCharts(string tenant, int groupId, DailyActivityReportType reportType, CancellationToken ct)
	{
		// The report type is interpolated without a cast, so the query carries its ToString text
		// (the member name for a defined value) rather than its number, unlike the (int)period in
		// the v2 overloads.
		var request = new RestRequest($"{tenant}/api/passanalytics/{groupId}/v2/activity_by_date?reportType={reportType}");

		return (await client.ExecuteRequestToProtectedUrl<GraphPeriodData>(request, ct)).Data;
	}

	public async Task<ActivityByDateGraphSinglePeriodData> GetDailyActivityTimeCharts(string tenant, int groupId, TimePeriod period, int pageSize, int total, CancellationToken ct)
	{
		// The period is sent as its ToString text here too. The total argument is sent under the
		// name take, with pageSize alongside it.
		var request = new RestRequest($"{tenant}/api/passanalytics/{groupId}/activity_by_date/time?timePeriod={period}&take={total}&pageSize={pageSize}");

		return (await client.ExecuteRequestToProtectedUrl<ActivityByDateGraphSinglePeriodData>(request, ct)).Data;
	}

	public async Task<ActivityByResidentPeriodData[]> GetActivityByResidentChartsForPointsSystem(string tenant, int groupId, int numberOfMonths, CancellationToken ct)
	{
		// The points-system and learning-time charts take a month count, while the resident charts
		// after them take a top-5 flag instead.
		var request = new RestRequest($"{tenant}/api/passanalytics/{groupId}/activity_by_resident/points_system?numberOfMonths={numberOfMonths}");

		return (await client.ExecuteRequestToProtectedUrl<ActivityByResidentPeriodData[]>(request, ct)).Data;
	}

	public async Task<ActivityByResidentPeriodData[]> GetActivityByResidentChartsForLearningTime(string tenant, int groupId, int numberOfMonths, CancellationToken ct)
	{
		var request = new RestRequest($"{tenant}/api/passanalytics/{groupId}/activity_by_resident/learning_time?numberOfMonths={numberOfMonths}");

		return (await client.ExecuteRequestToProtectedUrl<ActivityByResidentPeriodData[]>(request, ct)).Data;
	}
	public async Task<ActivityByResidentPeriodData[]> GetActivityByResidentChartsForCombined(string tenant, int groupId, bool isTop5, CancellationToken ct)
	{
		// bool.ToString gives "True" or "False", and ToLower turns these into showOnlyTop5=true or
		// showOnlyTop5=false. The same conversion is repeated in each top-5 method.
		var request = new RestRequest($"{tenant}/api/passanalytics/{groupId}/activity_by_resident/combined?showOnlyTop5={isTop5.ToString().ToLower()}");

		return (await client.ExecuteRequestToProtectedUrl<ActivityByResidentPeriodData[]>(request, ct)).Data;
	}

	public async Task<ActivityByResidentPeriodData[]> GetActivityByResidentChartsForKnowledge(string tenant, int groupId, bool isTop5, CancellationToken ct)
	{
		var request = new RestRequest($"{tenant}/api/passanalytics/{groupId}/activity_by_resident/knowledge?showOnlyTop5={isTop5.ToString().ToLower()}");

		return (await client.ExecuteRequestToProtectedUrl<ActivityByResidentPeriodData[]>(request, ct)).Data;
	}

	/// <summary>
	/// The eval master and patient care activity charts deserialize into the WithFaculty period
	/// type, unlike the other resident charts.
	/// </summary>
	public async Task<ActivityByResidentWithFacultyPeriodData[]> GetActivityByResidentChartsForEvalMaster(string tenant, int groupId, bool isTop5, CancellationToken ct)
	{
		var request = new RestRequest($"{tenant}/api/passanalytics/{groupId}/activity_by_resident/eval_master?showOnlyTop5={isTop5.ToString().ToLower()}");

		return (await client.ExecuteRequestToProtectedUrl<ActivityByResidentWithFacultyPeriodData[]>(request, ct)).Data;
	}

	public async Task<ActivityByResidentWithFacultyPeriodData[]> GetActivityByResidentChartsForPatientCareActivity(string tenant, int groupId, bool isTop5, CancellationToken ct)
	{
		var request = new RestRequest($"{tenant}/api/passanalytics/{groupId}/activity_by_resident/patient_care_activity?showOnlyTop5={isTop5.ToString().ToLower()}");

		return (await client.ExecuteRequestToProtectedUrl<ActivityByResidentWithFacultyPeriodData[]>(request, ct)).Data;
	}

	public async Task<ActivityByResidentPeriodData[]> GetActivityByResidentChartsForNotifications(string tenant, int groupId, bool isTop5, CancellationToken ct)
	{
		var request = new RestRequest($"{tenant}/api/passanalytics/{groupId}/activity_by_resident/notifications?showOnlyTop5={isTop5.ToString().ToLower()}");

		return (await client.ExecuteRequestToProtectedUrl<ActivityByResidentPeriodData[]>(request, ct)).Data;
	}


	/// <summary>
	/// Resident report types come from a v2 path, whereas GetActivityByDateReportTypes reads the
	/// date report types from a path without v2.
	/// </summary>
	public async Task<ActivityByResidentReportType[]> GetActivityByResidentReportTypes(string tenant, int groupId, CancellationToken ct)
	{
		var request = new RestRequest($"{tenant}/api/passanalytics/{groupId}/v2/activity_by_resident/activities");

		return (await client.ExecuteRequestToProtectedUrl<ActivityByResidentReportType[]>(request, ct)).Data;
	}


}
