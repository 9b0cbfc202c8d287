using System;
using System.Collections.Generic;
using System.IO;

namespace DORVODOR.HostFramework
{
    /// <summary>
    /// Static access to the shared directory that holds all test plans, where each subfolder is one
    /// plan.
    /// </summary>
    public class TestPlans
    {
        //the query to access the test plans configuration
        public static readonly string TestPlanQuery = "HostAutomation/TestPlans";

        /// <summary>
        /// obtains information about the test plans that can be loaded
        /// </summary>
        /// <returns></returns>
        public static List<TestPlan> GetTestPlans()
        {
            //obtain the test plans directory
            string test_plans_directory = GetTestPlansDirectory();

            //create the directory if it doesn't exist
            if (!Directory.Exists(test_plans_directory))
            {
                // The directory is created when it is missing, so the first run lists no plans
                // instead of throwing.
                Directory.CreateDirectory(test_plans_directory);
            }

            //get the directory names that need to be read
            string[] directory_names = Directory.GetDirectories(test_plans_directory);

            //create a list of test plans
            List<TestPlan> test_plans = new List<TestPlan>();

            //iterate over all the directory names, and try to load each of them
            foreach (string name in directory_names)
            {
                //allocate a new test plan
                TestPlan test_plan = new TestPlan();

                //load it from the path
                test_plan.LoadTestPlan(Path.GetFileName(name));

                //add it to the list
                test_plans.Add(test_plan);
            }

            return test_plans;
        }

        //obtain the path to the test plans directory via the config file
        public static string GetTestPlansDirectory()
        {
            IConfigurationService config_service = (IConfigurationService)(
                new ServiceFactoryClass()).GetService("config");
            return config_service.GetConfig(TestPlanQuery).GetValue("directory");
        }

        //generates a new test plan
        public static TestPlan CreateTestPlan(string testPlanName)
        {
            //create the test path plan path
            string test_plan_path = Path.Combine(GetTestPlansDirectory(), testPlanName);

            //if the directory already exists, we have a problem
            if (Directory.Exists(test_plan_path))
            {
                // An existing folder with the same name counts as a clash even if it holds no
                // valid plan.
                throw new ArgumentException(String.Format(
                    "Test Plan already exists: {0}, please choose a different name.",
                    testPlanName));

            }
            else
            {
                //create the directory
                Directory.CreateDirectory(test_plan_path);

                //create the test plan
                TestPlan test_plan = new TestPlan();

                //initialize the test plan
                test_plan.InitializeTestPlan(testPlanName);

                return test_plan;
            }
        }
    }
}
